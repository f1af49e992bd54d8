/*
 * Keeps a two-team score with a goal target per team. AddGoal records a goal and reports whether
 * the scoring team has reached its target. Under the NonJuggle play style, a Team1 goal also takes
 * a point from Team2.
 */
using UnityEngine;

using Assets.Scripts.Settings;
using Assets.Scripts.Enumerations;

namespace Assets.Scripts.Helpers
{
    public class GameScore
    {
        public GameScore()
        {
        }

        #region Properties

        public int Team1 { get; set; }
        public int Team1_Max { get; set; }
        public int Team2 { get; set; }
        public int Team2_Max { get; set; }

        /// <summary>
        /// Both targets default to 0, so a team counts as having won until Team1_Max and Team2_Max
        /// are set.
        /// </summary>
        public bool Team1HasWon 
        { 
            get 
            { 
                return Team1 >= Team1_Max; 
            }
        }
        public bool Team2HasWon 
        
        { 
            get 
            { 
                return Team2 >= Team2_Max; 
            }        
        }

        #endregion

        #region Public methods

        public bool AddGoal(PlayersTeam team)
        {
            if (team == PlayersTeam.Team1)
            {
                Team1++;
                // Only Team1's goals take a point back, and Team2 never goes below 0. For example,
                // 2–3 becomes 3–2, while 2–0 becomes 3–0.
                if (StoredSettings.Inst.GamePlayStyle == GamePlayStyle.NonJuggle && Team2 > 0)
                {
                    Team2--;
                }
                return this.Team1HasWon;
            }
            else
            {
                Team2++;
                return this.Team2HasWon;
            }
        }

        #endregion
    }
}
