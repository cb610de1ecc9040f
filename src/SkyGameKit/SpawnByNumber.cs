namespace SkyGameKit
{
    /// <summary>
    /// A turn of number enemies out of the turn's position, timeToNextEnemy seconds apart, the first
    /// one timeToNextEnemy after the turn begins.
    /// </summary>
    public class SpawnByNumber : TurnManager
    {
        public int number = 1;
        public float timeToNextEnemy;

        protected override int Spawn()
        {
            this.DoActionEveryTime(timeToNextEnemy, number, () => SpawnEnemy());
            return number;
        }
    }
}
