using Assets.Scripts.Cameras;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Managers;
using Assets.Scripts.MonoBehaviours;
using Assets.Scripts.Players;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Game parameters.
    /// </summary>
    public static class GParams
    {
        #region Public Properties

        //=========================
        // IsDebugMode
        //=========================
        /// <summary>
        /// Gets boolean value indicating whether the application is in debug mode.
        /// </summary>
        public static bool IsDebugMode { get; set; }

        //=========================
        // IsTeam1AIMode
        //=========================
        /// <summary>
        /// Gets boolean value indicating whether team1 is controled by AI.
        /// </summary>
        public static bool IsTeam1AIMode { get; set; }

        //=========================
        // CurrentOpponentSkills
        //=========================
        /// <summary>
        /// From 0 to 1. Used to determine pc opponent skills in classic mode. 0 is newbie and 1 is godlike.
        /// </summary>
        public static float CurrentOpponentSkills { get; set; }

        //========================================
        // CurrentRodsMovementForceKoeff
        //========================================
        /// <summary>
        /// From 0 to 1. Used to determine Forward and Middledefender rods movement force in classic mode. 0 is slow and 
        /// 1 is fast.
        /// </summary>
        public static float CurrentRodsMovementForceKoeff { get; set; }

        #endregion
    }
}
