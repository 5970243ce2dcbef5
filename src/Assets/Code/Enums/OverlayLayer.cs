public enum OverlayLayer
{
	Service,
	ConstrucionRadius
}
