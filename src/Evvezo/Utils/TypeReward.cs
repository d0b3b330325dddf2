/*
 * Three reward categories with implicit values from zero to two.
 */
using UnityEngine;
using Evvezo;
using DG.Tweening;
using MultiThread;
namespace Evvezo.Utils
{
    public enum TypeReward
    {
        Ruby,
        Type1,
        Type2
    }
}
