/// <summary>
/// Physics/render layer numbers, as set up in the project's tag manager.
/// </summary>
public static class Layer
{
	public const int Default = 0;
	public const int Background = 8;
	public const int Tile = 9;
	public const int Building = 10;
	public const int Road = 11;
	public const int Actor = 12;
	public const int TileTop = 13;
	public const int Stencil = 14;
}
