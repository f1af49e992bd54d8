/*
 * A computer-controlled player whose Update passes true to the base class's HandleRods on every
 * call.
 */
using Assets.Scripts.Enumerations;
using UnityEngine;

namespace Assets.Scripts.Players
{
    public class AIPlayer : BasePlayer
    {
        public AIPlayer(PlayersTeam playersTeam) : base(playersTeam)
        {

        }

        public override void Update()
        {
            HandleRods(true);
        }
    }
}
