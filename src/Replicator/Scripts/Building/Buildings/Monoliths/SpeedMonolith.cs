public class SpeedMonolith : Monolith {
}
