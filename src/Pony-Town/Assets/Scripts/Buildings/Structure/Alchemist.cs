public class Alchemist : Building
{
}
