/*
 * Draws an on-screen readout of each rod's RotationVelocity from RodsManager on every GUI pass:
 * team 1 in the bottom-left corner with F, M, D and G labels, team 2 in the bottom-right without
 * labels. Both blocks share one GUIStyle, whose alignment is switched before each label.
 */
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.MonoBehaviours
{
    public class RodKickDisplay : MonoBehaviour
    {
        private GUIStyle _guiStyle;

        /// <summary>
        /// Font size is fixed at Start as 2% of screen height, so a 1080-pixel screen gives 21
        /// after the int cast truncates 21.6.
        /// </summary>
        public void Start()
        {
            _guiStyle = new GUIStyle
            {
                alignment = TextAnchor.UpperLeft,
                fontSize = (int)(Screen.height * 0.02f)
            };
            _guiStyle.normal.textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        }

        public void OnGUI()
        {
            var rodEntities1 = RodsManager.Inst.RodsTeam1;
            var rods1 = new System.Collections.Generic.List<string>();
            // The "00.00" pattern pads to two integer digits and rounds to two decimals: 3.456
            // shows as "03.46".
            rods1.Add(string.Format("F:{0:00.00}", rodEntities1.Forward.RotationVelocity));
            rods1.Add(string.Format("M:{0:00.00}", rodEntities1.Middledefender.RotationVelocity));
            rods1.Add(string.Format("D:{0:00.00}", rodEntities1.Defender.RotationVelocity));
            rods1.Add(string.Format("G:{0:00.00}", rodEntities1.Goalkeeper.RotationVelocity));

            var rodEntities2 = RodsManager.Inst.RodsTeam2;
            var rods2 = new System.Collections.Generic.List<string>();
            rods2.Add(string.Format("{0:00.00}", rodEntities2.Forward.RotationVelocity));
            rods2.Add(string.Format("{0:00.00}", rodEntities2.Middledefender.RotationVelocity));
            rods2.Add(string.Format("{0:00.00}", rodEntities2.Defender.RotationVelocity));
            rods2.Add(string.Format("{0:00.00}", rodEntities2.Goalkeeper.RotationVelocity));

            // A full-screen rectangle lets the alignment alone pin each block to its corner.
            var viewRectangle = new Rect(0, 0, Screen.width, Screen.height);

            _guiStyle.alignment = TextAnchor.LowerLeft;
            GUI.Label(viewRectangle, string.Join("\r\n", rods1.ToArray()), _guiStyle);

            _guiStyle.alignment = TextAnchor.LowerRight;
            GUI.Label(viewRectangle, string.Join("\r\n", rods2.ToArray()), _guiStyle);
        }
    }
}
