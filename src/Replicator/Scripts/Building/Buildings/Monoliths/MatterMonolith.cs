public class MatterMonolith : Monolith {
}
