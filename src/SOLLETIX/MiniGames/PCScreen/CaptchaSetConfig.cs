/*
 * An asset naming the AC global variable that remembers the chosen captcha set, plus the list of
 * sets that CaptchaController picks from.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.PCScreen
{
    [CreateAssetMenu(fileName = "CaptchaSetConfig", menuName = "PCScreen/CaptchaSetConfig", order = 1)]
    public class CaptchaSetConfig : ScriptableObject
    {
        public string SavedVariableName;
        public List<CaptchaSetModel> CaptchaSets;
    }
}
