/*
 * Six samples; each Invert entry sits three values after its base entry, so Sample1 is zero and
 * Sample1_Invert is three.
 */
using RenbeVik.Samples;
using UnityEngine;

namespace RenbeVik.Samples
{
    public enum SampleScene
    {
        Sample1,
        Sample2,
        Sample3,

        Sample1_Invert,
        Sample2_Invert,
        Sample3_Invert
    }
}
