public class AdvancedHouse : Building
{
}
