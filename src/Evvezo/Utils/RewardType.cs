/*
 * Reward kinds with implicit values from zero to four, with Custom last.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Evvezo.Utils;

namespace Evvezo.Utils
{
    public enum RewardType
    {
        Ruby,
        Energy,
        Continue,
        MultiplyRewards,
        Custom
    }
}
