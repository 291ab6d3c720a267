namespace calvolor.services
{
    //Sound settings and level statuses, held in memory
    public class ConfigurationService
    {
        public const int LevelsCount = 8;

        public bool SoundStatus { get; set; } = true;
        public bool MusciStatus { get; set; } = true;
        public float SoundsVolume { get; set; } = 1f;
        public float MusicVolume { get; set; } = 1f;

        //Status of each level; only the first is open at start
        public LevelStatus[] LevelStatusesCtl { get; } = new LevelStatus[LevelsCount];

        public ConfigurationService()
        {
            LevelStatusesCtl[0] = LevelStatus.Opened;
        }
    }
}
