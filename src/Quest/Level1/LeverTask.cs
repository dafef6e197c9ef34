/*
 * Builds a four-lever code of random true or false bits, with every lever state starting false.
 */
using System;

namespace Quest.Level1
{
    public class LeverTask
    {
        public readonly bool[] SwitchCode = new bool[4];
        public readonly bool[] SwitchState = new bool[4];

        public LeverTask()
        {
            for(int i = 0; i < SwitchCode.Length; i++)
            {
                SwitchState[i] = false;
                // Random.value times 10 is rounded and tested for parity: 0.34 gives 3.4, then 3,
                // which is odd, so that bit is false.
                SwitchCode[i] = Convert.ToInt32(UnityEngine.Random.value * 10) % 2 == 0;
            }
        }
    }
}
