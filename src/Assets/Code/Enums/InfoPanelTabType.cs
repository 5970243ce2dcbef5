public enum InfoPanelTabType
{
	Info,
	Stats,
	Zardim
}
