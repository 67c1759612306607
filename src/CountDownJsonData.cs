using System.IO;

namespace CkMod.Replacement.DEVLOPER.Script
{
    /// <summary>
    /// Reads CountDownJsonData.json, shipped with the game, on first use.
    /// </summary>
    public class CountDownJsonData : CkSingleton<CountDownJsonData>
    {
        public class CountDownData
        {
            public float restartInterval;
        }

        private CountDownData _data;

        /// <summary>
        /// The seconds GameOverPanel waits before it shows restart.
        /// </summary>
        public float GetRestartInterval()
        {
            if (_data == null)
            {
                using (var reader = new StreamReader(typeof(CountDownJsonData).Assembly.GetManifestResourceStream("CountDownJsonData.json")))
                {
                    _data = SimpleJson.SimpleJson.DeserializeObject<CountDownData>(reader.ReadToEnd());
                }
            }
            return _data.restartInterval;
        }
    }
}
