/*
 * Stores the reached level under "lvl" and writes it out at once; LoadScene reads it.
 */
using UnityEngine;

namespace Save
{
    public class SaveGame : MonoBehaviour
    {
        public static void SaveGameLvl(int lvlIndex)
        {
            PlayerPrefs.SetInt("lvl", lvlIndex);
            PlayerPrefs.Save();
        }
    }
}
