namespace Assets.Scripts.Enumerations
{
    /// <summary>
    /// Contains static methods for converting Enumerations values to the strings.
    /// </summary>
    public class EnumerationsConverters
    {
        #region Fields

        private static EnumerationsConverters _inst;

        #endregion

        #region Constructor
        
        /// <summary>
        /// Stateless. The lazy singleton only shares one object.
        /// </summary>
        private EnumerationsConverters()
        {
        }

        #endregion
        
        #region Public Properties

        //================================
        // Inst
        //================================
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static EnumerationsConverters Inst
        {
            get
            {
                // check if instance was already created
                if (_inst == null)
                    // create
                    _inst = new EnumerationsConverters();

                // return instance
                return _inst;
            }
        }

        #endregion

        #region Public Methods

        //========================
        // ConvertGamePlayStyle
        //========================
        /// <summary>
        /// Converts GamePlayStyle value to the string.
        /// </summary>
        /// <param name="gamePlayStyle">The gamePlayStyle.</param>
        /// <returns>GamePlayStyle string.</returns>
        public string ConvertGamePlayStyle(GamePlayStyle gamePlayStyle)
        {
            // Labels are uppercase for display. Unlisted values return "N/A" instead of throwing.
            switch (gamePlayStyle)
            {
                case GamePlayStyle.Arcade:
                    return "ARCADE";
                case GamePlayStyle.Classic:
                    return "CLASSIC";
                default:
                    return "N/A";
            }
        }

        //========================
        // ConvertClassicPlayStyleMode
        //========================
        /// <summary>
        /// Converts ClassicPlayStyleMode value to the string.
        /// </summary>
        /// <param name="classicPlayStyleMode">The classicPlayStyleMode.</param>
        /// <returns>ClassicPlayStyleMode string.</returns>
        public string ConvertClassicPlayStyleMode(ClassicPlayStyleMode classicPlayStyleMode)
        {
            // A new enum member needs its own case here, or it shows as "N/A".
            switch (classicPlayStyleMode)
            {
                case ClassicPlayStyleMode.Beginner:
                    return "BEGINNER";
                case ClassicPlayStyleMode.Advanced:
                    return "ADVANCED";
                case ClassicPlayStyleMode.Master:
                    return "MASTER";
                case ClassicPlayStyleMode.Expert:
                    return "EXPERT";
                case ClassicPlayStyleMode.God:
                    return "GOD";
                default:
                    return "N/A";
            }
        }

        //========================
        // ConvertOpponentSpeed
        //========================
        /// <summary>
        /// Converts OpponentSpeed value to the string.
        /// </summary>
        /// <param name="opponentSpeed">The opponentSpeed.</param>
        /// <returns>OpponentSpeed string.</returns>
        public string ConvertOpponentSpeed(OpponentSpeed opponentSpeed)
        {
            // Values outside the three listed fall back to "N/A".
            switch (opponentSpeed)
            {
                case OpponentSpeed.Slow:
                    return "SLOW";
                case OpponentSpeed.Normal:
                    return "NORMAL";
                case OpponentSpeed.Fast:
                    return "FAST";
                default:
                    return "N/A";
            }
        }

        #endregion
    }
}
