public class ConstructionMonolith : Monolith {
}
