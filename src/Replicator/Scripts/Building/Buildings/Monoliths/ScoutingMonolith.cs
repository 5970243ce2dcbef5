public class ScoutingMonolith : Monolith {
}
