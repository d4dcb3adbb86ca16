/*
 * Builds the skater's move state machine. Init registers each move group's states in a fixed order
 * and starts in "idle". PickState chooses among the states that share an ID, first limiting them
 * by the skater's level and then picking at random.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using Obdalio;

#endregion

namespace Skater
{
    [Serializable]
    public class SkaterFSM : AMFSM<ASkater, AMove>
    {
        public IdleMoves idleMoves = new IdleMoves();
        public RollingMoves rollingMoves = new RollingMoves();
        public AccelerationMoves accelerationMoves = new AccelerationMoves();
        public JumpMoves jumpMoves = new JumpMoves();
        public GrindMoves grindMoves = new GrindMoves();
        public AirMoves airMoves = new AirMoves();
        public LandMoves landMoves = new LandMoves();
        public SpecialMoves specialMoves = new SpecialMoves();
        public CrashMoves crashMoves = new CrashMoves();
        public FallMoves fallMoves = new FallMoves();
        public WinMoves winMoves = new WinMoves();

        public void Init(ASkater skater)
        {
            base.Init(skater, null);
            AddStates(idleMoves.Ordered);
            AddStates(rollingMoves.Ordered);
            AddStates(accelerationMoves.Ordered);
            AddStates(jumpMoves.Ordered);
            AddStates(grindMoves.Ordered);
            AddStates(airMoves.Ordered);
            AddStates(landMoves.Ordered);
            AddStates(specialMoves.Ordered);
            AddStates(crashMoves.Ordered);
            AddStates(fallMoves.Ordered);
            AddStates(winMoves.list);

            ChangeTo("idle");

            UnityEngine.Debug.Log("SkaterFSM Init complete");
        }

        public override AMove PickState(string stateID)
        {
            // An unknown or empty ID logs a warning and returns null.
            if (!states.ContainsKey(stateID) || states[stateID].Count == 0)
            {
                UnityEngine.Debug.LogWarning("No states available that have the ID: " + stateID);
                return null;
            }

            IList<AMove> atts = states[stateID];
            // Walks from the end, dropping trailing moves above the skater's level, and stops at
            // the first one the skater may use. With levels [1, 2, 5] and skater level 2, index
            // ends at 1, so one of the first two moves is picked. If every move is too high, index
            // is -1, Next(0) returns 0, and the first move is returned.
            int index = atts.Count - 1;

            // Level filtering
            foreach (AMove att in atts.Reverse<AMove>())
            {
                if (entity.level < att.level)
                    index--;
                else
                    break;
            }

            Random random = new Random();
            int randomIndex = random.Next(index + 1);
            return atts[randomIndex];
        }
    }
}
