/// <summary>
/// Monolith subtype adding no behaviour of its own to Monolith.
/// </summary>
public class ScoutingMonolith : Monolith {
}
