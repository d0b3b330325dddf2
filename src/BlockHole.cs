/*
 * Moves four transforms along their local x axis, and resizes one of them, according to the world
 * x position of originalHole, checked every frame in Update. The range from -0.55 upward is cut
 * into steps 0.01 wide. Each step is a pair of nested checks that is half-open: the lower bound is
 * included and the upper bound is not. The last step is open-ended at -0.41 and above. Because the
 * steps do not overlap, at most one block writes the transforms in a frame. Only local x and scale
 * x are chosen by the table; y and z of position are carried over from the current values.
 */
using UnityEngine;

/// <summary>
/// All five Transform fields must be assigned in the Inspector, because Update dereferences each of
/// them with no null check and would throw a NullReferenceException every frame otherwise.
/// </summary>
public class BlockHole : MonoBehaviour
{
    /// <summary>
    /// Its local x mostly rises by 0.0005 per band, from 0 at [-0.55, -0.54) to 0.0065 at -0.41 and
    /// above. The two bands from -0.46 to -0.44 both use 0.0045.
    /// </summary>
    public Transform upToosiHole;
    /// <summary>
    /// Every block gives this the same local x as upToosiHole, so the two always move together.
    /// </summary>
    public Transform BlackBlockHole;
    [Space(10)]
    public Transform downToosiHole;
    [Space(10)]
    public Transform BlackdownHole;
    [Space(10)]
    public Transform originalHole;
    // Update is called once per frame
    void Update()
    {
        // Writes the x value to the Unity console through MonoBehaviour.print on every frame,
        // whether or not any band matches.
        print(originalHole.position.x);
        // Below -0.55 no band matches, so the four transforms keep whatever the last matching
        // frame wrote, or their scene values if none has matched yet.
        if (originalHole.position.x >= -0.55f)
        {
            // Example: x = -0.545 passes both checks here and fails the lower bound of every later
            // band, so only this block runs. An x of exactly -0.54 fails this test and is handled
            // by the next band instead.
            if (originalHole.position.x < -0.54f)
            {
                upToosiHole.localPosition = new Vector3(0, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                // Scale y and z are forced to 1 rather than carried over, so any other y or z
                // scale on this transform is overwritten whenever a band below -0.41 matches.
                downToosiHole.localScale= new Vector3(0.87087f, 1, 1);
                downToosiHole.localPosition = new Vector3(-0.0037f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.0052f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
            }
        }
        // Each later pair follows the same pattern, shifted up by 0.01; the lower check alone
        // would also catch every higher x, so the inner check is what confines a block to one
        // band.
        if (originalHole.position.x >= -0.54f)
        {
            if (originalHole.position.x < -0.53f)
            {
                upToosiHole.localPosition = new Vector3(0.0005f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.0005f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
                downToosiHole.localPosition = new Vector3(-0.0033f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.0045f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
            }
        }
        if (originalHole.position.x >= -0.53f)
        {
            if (originalHole.position.x < -0.52f)
            {
                upToosiHole.localPosition = new Vector3(0.001f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.001f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
                downToosiHole.localPosition = new Vector3(-0.0029f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.004f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
            }
        }
        if (originalHole.position.x >= -0.52f)
        {
            if (originalHole.position.x < -0.51f)
            {
                upToosiHole.localPosition = new Vector3(0.0015f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.0015f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
                downToosiHole.localPosition = new Vector3(-0.0025f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.0035f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
            }
        }
        if (originalHole.position.x >= -0.51f)
        {
            // Example: x = -0.505 lands here, setting upToosiHole and BlackBlockHole to 0.002,
            // downToosiHole to -0.002 and BlackdownHole to -0.003.
            if (originalHole.position.x < -0.5f)
            {
                upToosiHole.localPosition = new Vector3(0.002f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.002f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
                downToosiHole.localPosition = new Vector3(-0.002f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.003f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
            }
        }
        if (originalHole.position.x >= -0.5f)
        {
            if (originalHole.position.x < -0.49f)
            {
                upToosiHole.localPosition = new Vector3(0.0025f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.0025f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
                downToosiHole.localPosition = new Vector3(-0.0011f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.0025f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
            }
        }
        if (originalHole.position.x >= -0.49f)
        {
            if (originalHole.position.x < -0.48f)
            {
                upToosiHole.localPosition = new Vector3(0.003f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.003f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
                downToosiHole.localPosition = new Vector3(-0.0007f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.002f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
            }
        }
        if (originalHole.position.x >= -0.48f)
        {
            if (originalHole.position.x < -0.47f)
            {
                upToosiHole.localPosition = new Vector3(0.0035f , upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.0035f , BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                // From this band on, the scale is written after the positions rather than before;
                // position and scale are separate properties, so the order does not change the
                // result.
                downToosiHole.localPosition = new Vector3(-0.0003f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.001f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
            }
        }
        if (originalHole.position.x >= -0.47f)
        {
            if (originalHole.position.x < -0.46f)
            {
                upToosiHole.localPosition = new Vector3(0.004f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.004f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                // In this band downToosiHole gets 0.001, which is higher than the 0.00053 set in
                // the next band up, so its x does not rise steadily across the table.
                downToosiHole.localPosition = new Vector3(0.001f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(-0.0004f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(0.87087f, 1, 1);
            }
        }
        if (originalHole.position.x >= -0.46f)
        {
            // Crossing -0.46 switches downToosiHole's scale x from 0.87087 to 1.1, and
            // BlackdownHole's x becomes positive at 0.0014.
            if (originalHole.position.x < -0.45f)
            {
                upToosiHole.localPosition = new Vector3(0.0045f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.0045f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localPosition = new Vector3(0.00053f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(0.0014f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(1.1f, 1, 1);
            }
        }
        if (originalHole.position.x >= -0.45f)
        {
            if (originalHole.position.x < -0.44f)
            {
                // This band repeats the 0.0045 of the band below for upToosiHole and
                // BlackBlockHole. As a result those two stay still from -0.46 to -0.44, while the
                // lower pair keeps moving.
                upToosiHole.localPosition = new Vector3(0.0045f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.0045f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localPosition = new Vector3(0.00175f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(0.0025f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(1.1f, 1, 1);
            }
        }
        if (originalHole.position.x >= -0.44f)
        {
            if (originalHole.position.x < -0.43f)
            {
                // The upper pair resumes its 0.0005 steps here, at 0.005. downToosiHole reaches
                // 0.00284 and BlackdownHole reaches 0.0035.
                upToosiHole.localPosition = new Vector3(0.005f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.005f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localPosition = new Vector3(0.00284f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(0.0035f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(1.1f, 1, 1);
            }
        }
        if (originalHole.position.x >= -0.43f)
        {
            if (originalHole.position.x < -0.42f)
            {
                upToosiHole.localPosition = new Vector3(0.0055f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.0055f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localPosition = new Vector3(0.00377f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(0.0045f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(1.1f, 1, 1);
            }
        }
        if (originalHole.position.x >= -0.42f)
        {
            if (originalHole.position.x < -0.41f)
            {
                upToosiHole.localPosition = new Vector3(0.006f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                BlackBlockHole.localPosition = new Vector3(0.006f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                downToosiHole.localPosition = new Vector3(0.00469f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                BlackdownHole.localPosition = new Vector3(0.0055f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(1.1f, 1, 1);
            }
        }
        // This check has no upper bound, so any x of -0.41 or more, however large, lands here and
        // writes the same fixed values each frame. This makes these values the clamp at the high
        // end.
        if (originalHole.position.x >= -0.41f)
        {
           //right
                upToosiHole.localPosition = new Vector3(0.0065f, upToosiHole.localPosition.y, upToosiHole.localPosition.z);
                // The upper pair takes one more 0.0005 step, to 0.0065.
                BlackBlockHole.localPosition = new Vector3(0.0065f, BlackBlockHole.localPosition.y, BlackBlockHole.localPosition.z);
                // downToosiHole keeps the 0.00469 from the band below, so crossing -0.41 moves
                // only the other three transforms.
                downToosiHole.localPosition = new Vector3(0.00469f, downToosiHole.localPosition.y, downToosiHole.localPosition.z);
                // BlackdownHole rises by only 0.0004 here, against 0.001 in most of the bands
                // below.
                BlackdownHole.localPosition = new Vector3(0.0059f, BlackdownHole.localPosition.y, BlackdownHole.localPosition.z);
                downToosiHole.localScale = new Vector3(1.1f, 1, 1);
            
        }

    }
}
