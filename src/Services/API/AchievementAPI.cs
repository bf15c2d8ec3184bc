/*
 * Passes achievement unlocks, with a progress value, to a native function bound through DllImport
 * with "__Internal", as used for statically linked native plugins.
 */
using System.Runtime.InteropServices;
using UnityEngine;
namespace Services.API
{
    public class AchievementAPI : MonoBehaviour
    {
        [DllImport("__Internal")]
        private static extern void _UnlockAchievement(string achievementID, float progress);

        public static void UnlockAchievement(string achievementID, float progress)
        {
            _UnlockAchievement(achievementID, progress);
        }
    }
}
