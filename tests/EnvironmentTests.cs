// Environment and effects behaviours, built as a scene would hold them and run frame by frame.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnvironmentTests : WorldTest
    {
        /// <summary>
        /// The build callback is registered under "Env" and loaded at once, so everything it
        /// creates exists in the loaded scene before the first frame runs.
        /// </summary>
        static void Scene(Action build) { World.RegisterScene("Env", build); World.LoadSceneNow("Env"); }

        static T Make<T>(string name, Vector3 at = default) where T : Component
        {
            var go = new GameObject(name);
            go.transform.position = at;
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Positions and angles build up over many frames, so they are compared to three decimal
        /// places rather than exactly.
        /// </summary>
        static void Near(float expected, float actual) { Assert.Equal(expected, actual, 3); }

        [Fact]
        public void MoversMoveAndTurnEachFrame()
        {
            moverOBJ mover = null; groundMovement ground = null; KunaiRotation kunai = null;
            CodeStage.AntiCheat.Examples.ActRotatorExample rotator = null; CamMove cam = null;
            Scene(() =>
            {
                // A z speed of -0.1 ends at -6 after one second, which is -0.1 per frame over 60
                // frames. Ground speed 2 ends at -2, which is per second. The kunai turns 90
                // degrees in that second and the rotator 5.
                mover = Make<moverOBJ>("Car"); mover.mySpeed = new Vector3(0, 0, -0.1f);
                mover.gameObject.AddComponent<Animator>();
                ground = Make<groundMovement>("Ground"); ground.speed = 2f;
                ground.rb = ground.gameObject.AddComponent<Rigidbody>();
                kunai = Make<KunaiRotation>("Kunai"); kunai.zSpeed = 90f;
                rotator = Make<CodeStage.AntiCheat.Examples.ActRotatorExample>("Rotator");
                var player = Make<PlayerMovement>("Player");
                // All three player transform fields point at the player's own transform, so none
                // is left unassigned while the camera runs.
                player.plTrans = player.holeTrans = player.parentWheel = player.transform;
                cam = Make<CamMove>("Main Camera");
            });
            World.Run(1f);
            Near(-6f, mover.transform.position.z);
            Near(-2f, ground.transform.position.z);
            Assert.True(ground.rb.freezeRotation);
            Near(90f, kunai.transform.eulerAngles.z);
            Near(5f, rotator.transform.eulerAngles.y);
            Near(1.5f, cam.transform.position.z);

            var animator = mover.GetComponent<Animator>();
            // While the car is inactive, its animator is expected to be disabled and the car must
            // not move for a whole second. Reactivating it re-enables the animator at once,
            // without a frame.
            mover.gameObject.SetActive(false);
            World.Run(1f);
            Assert.False(animator.enabled);
            Near(-6f, mover.transform.position.z);
            mover.gameObject.SetActive(true);
            Assert.True(animator.enabled);
        }

        [Fact]
        public void RecyclersWrapZToNewZ()
        {
            GenerateManager near = null, far = null; ManageTrees tree = null;
            Scene(() =>
            {
                // Only the road at z 0.004 wraps to newZ 10 after one step, while the one at 0.006
                // stays put, so the wrap threshold lies between them. Only z is replaced: x stays
                // 1.
                near = Make<GenerateManager>("Road1", new Vector3(1, 0, 0.004f));
                far = Make<GenerateManager>("Road2", new Vector3(1, 0, 0.006f));
                // The trees start at 0.15 and move -0.1 per frame. After the first step they are
                // at 0.05 and not yet wrapped. The second step takes them past the threshold, and
                // they jump to 20. After each step exactly one of the three trees is active.
                var mover = Make<moverOBJ>("Trees", new Vector3(2, 0, 0.15f));
                mover.mySpeed = new Vector3(0, 0, -0.1f);
                tree = mover.gameObject.AddComponent<ManageTrees>();
                tree.allObj = Enumerable.Range(0, 3).Select(i => new GameObject("Tree" + i)).ToArray();
                near.newZ = far.newZ = 10f; tree.newZ = 20f;
            });
            World.Step();
            Assert.Equal(new Vector3(1, 0, 10), near.transform.position);
            Near(0.006f, far.transform.position.z);
            Assert.Single(tree.allObj, o => o.activeSelf);
            Near(0.05f, tree.transform.position.z);
            World.Step();
            Assert.Equal(20f, tree.transform.position.z);
            Assert.Single(tree.allObj, o => o.activeSelf);
        }

        [Fact]
        public void ParallaxScrollsTheSharedTexture()
        {
            var material = new Material();
            Scene(() =>
            {
                var p = Make<Parallax>("Road");
                p.renderer = p.gameObject.AddComponent<MeshRenderer>();
                // The test reads the offset from the material object it handed in, so the scroll
                // must act on the shared material. After ten frames the y offset is expected to be
                // -0.8.
                p.renderer.sharedMaterial = material;
            });
            World.Run(10 * World.FrameTime);
            Near(-0.8f, material.GetTextureOffset("_MainTex").y);
        }

        [Fact]
        public void CamFollowSettlesBehindTheTarget()
        {
            CamFollow cam = null; Transform target = null;
            Scene(() =>
            {
                target = new GameObject("Car").transform;
                // The target sits at z 10 with a yaw of 90, so its back faces -x. The camera is
                // expected to settle 10 units along -x and 5 units up.
                target.position = new Vector3(0, 0, 10); target.rotation = Quaternion.Euler(0, 90, 0);
                cam = Make<CamFollow>("Main Camera"); cam.target = target;
                cam.faded = new GameObject("Faded"); cam.faded.SetActive(false);
            });
            World.Step();
            // After one frame the height is 5 × 2/60, about 0.167. That is two frame times of 1/60
            // of the way toward the height of 5.
            Near(5f * 2f / 60f, cam.transform.position.y);
            World.Run(10f);
            Vector3 p = cam.transform.position;
            Near(-10f, p.x); Near(5f, p.y); Near(10f, p.z);
            // A dot product near 1 between the camera's forward and the direction to the target
            // means the camera looks straight at the car.
            Near(1f, Vector3.Dot(cam.transform.rotation * Vector3.forward, (target.position - p).normalized));
            cam.setFade();
            Assert.True(cam.faded.activeSelf);
        }

        [Fact]
        public void CameraShakeShakesThenRestsAndDisables()
        {
            CameraShake shake = null;
            Vector3 rest = new Vector3(1, 2, 3);
            // The shake starts from (1,2,3) and lasts 0.5 s. After the first frame the camera must
            // have moved, but by no more than 0.7. After 0.55 s it must be back exactly at rest,
            // with the component disabled.
            Scene(() => { shake = Make<CameraShake>("Main Camera", rest); shake.shakeDuration = 0.5f; });
            World.Step();
            Assert.NotEqual(rest, shake.transform.localPosition);
            Assert.True((shake.transform.localPosition - rest).magnitude <= 0.7f + 1e-4f);
            World.Run(0.55f);
            Assert.Equal(rest, shake.transform.localPosition);
            Assert.False(shake.enabled);

            // The second round moves the camera to the origin before re-enabling it. The test
            // expects it to return to the origin rather than the first rest point of (1,2,3).
            shake.transform.localPosition = Vector3.zero;
            shake.shakeDuration = 0.2f;
            shake.enabled = true;
            World.Run(0.3f);
            Assert.Equal(Vector3.zero, shake.transform.localPosition);
            Assert.False(shake.enabled);
        }

        [Fact]
        public void LoopScriptKeepsOneFreshEffect()
        {
            GameObject prefab = World.NewPrefab("Spark");
            Scene(() => { var loop = Make<loopScript>("Loop", new Vector3(3, 1, 0)); loop.chosenEffect = prefab; loop.loopTimeLimit = 0.5f; });
            var seen = new System.Collections.Generic.HashSet<GameObject>();
            // Seventy-two frames last 1.2 s at 1/60 s each. With a 0.5 s limit, exactly one clone
            // is live in every frame, at the loop's position. Three distinct instances appear: the
            // first one and two replacements.
            for (int i = 0; i < 72; i++)
            {
                World.Step();
                var live = World.LiveObjects().Where(g => g.name == "Spark(Clone)").ToList();
                Assert.Single(live);
                Assert.Equal(new Vector3(3, 1, 0), live[0].transform.position);
                seen.Add(live[0]);
            }
            Assert.Equal(3, seen.Count);
        }

        [Fact]
        public void LightsFadeOutThenDestroyThemselves()
        {
            Light quick = null, slow = null;
            Scene(() =>
            {
                quick = Make<Light>("Flash"); quick.gameObject.AddComponent<lightScript>();
                slow = Make<Light>("Glow"); slow.gameObject.AddComponent<lightScriptLong>();
            });
            // After one frame the flash has lost 0.294 and the glow 0.075. The flash reaches 7 -
            // 23 × 0.294 = 0.238 after 23 frames and is destroyed on the 24th, since 24 × 0.294 =
            // 7.056. The glow reaches 5 - 66 × 0.075 = 0.05 after 66 frames and is destroyed on
            // the 67th.
            World.Step();
            Assert.Equal(7f - 0.294f, quick.intensity, 3);
            Assert.Equal(5f - 0.075f, slow.intensity, 3);
            World.Run(22 * World.FrameTime);
            Assert.True(quick.gameObject && quick.intensity > 0f);
            World.Step();
            Assert.False(quick.gameObject);
            World.Run(42 * World.FrameTime);
            Assert.True(slow.gameObject && slow.intensity > 0f);
            World.Step();
            Assert.False(slow.gameObject);
        }

        [Fact]
        public void LightsComeOnAfterTheirDelay()
        {
            lightManager manager = null; setCarLights owned = null, locked = null;
            var dark = new Material(); var lit = new Material(); var darkest = new Material();
            // Car 1 has the "Is Car1" key and so counts as owned. Car 2 has no key, so after the
            // delay it gets the darkest material instead of the lit one.
            PlayerPrefs.SetInt("Is Car1", 1);
            Scene(() =>
            {
                // The Stage object is rotated 30 degrees of yaw, and the owned car is expected to
                // end up facing that same angle.
                var stage = new GameObject("Stage") { tag = "Stage" };
                stage.transform.rotation = Quaternion.Euler(0, 30, 0);
                manager = Make<lightManager>("Lights");
                manager.allLight = new[] { new GameObject("Glow1"), new GameObject("Glow2") };
                foreach (var l in manager.allLight) l.SetActive(false);
                foreach (int n in new[] { 1, 2 })
                {
                    var car = Make<setCarLights>("Car" + n);
                    car.myNumberInShop = n; car.darkMat = dark; car.lightmat = lit; car.darkestMat = darkest;
                    car.myRender = car.gameObject.AddComponent<MeshRenderer>();
                    car.allGlows = new[] { new GameObject("CarGlow" + n) };
                    if (n == 1) owned = car; else locked = car;
                }
            });
            // Everything is still dark at 0.5 s and lit by 0.8 s, so the delay ends somewhere
            // between the two.
            World.Run(0.5f);
            Assert.All(manager.allLight, l => Assert.False(l.activeSelf));
            Assert.Same(dark, owned.myRender.material);
            Assert.False(owned.allGlows[0].activeSelf);
            World.Run(0.3f);
            Assert.All(manager.allLight, l => Assert.True(l.activeSelf));
            Assert.Same(lit, owned.myRender.material);
            Assert.True(owned.allGlows[0].activeSelf);
            Assert.Same(darkest, locked.myRender.material);
            Near(30f, owned.transform.eulerAngles.y);

            // Deactivating the manager turns its lights off at once. Half a second after
            // reactivation they are still off, so the delay counts again from the start.
            manager.gameObject.SetActive(false);
            Assert.All(manager.allLight, l => Assert.False(l.activeSelf));
            manager.gameObject.SetActive(true);
            World.Run(0.5f);
            Assert.All(manager.allLight, l => Assert.False(l.activeSelf));
        }

        [Fact]
        public void TrafficLaneChangeBlockedOnBothSidesMidGlideStillLandsOnItsLane()
        {
            Cars car = null;
            Scene(() =>
            {
                // The object stays inactive while its components are added, so the car's speed,
                // body and layer mask are all set before the components start up.
                var go = new GameObject("Car"); go.SetActive(false);
                car = go.AddComponent<Cars>(); car.speed = 0f;
                car.myChildTransform = new GameObject("Body").transform;
                car.mySwitchLine = go.AddComponent<SwitchLine>(); car.mySwitchLine.mask = 1 << 8;
                go.SetActive(true);
            });
            World.Step();
            // The first Decide starts a glide. After 0.3 s the car is between 0.05 and 0.25 from
            // the center, partway to the ±0.326 lane that is recorded as its target.
            car.mySwitchLine.Decide();
            World.Run(0.3f);
            float target = car.carLine == CarLine.Left ? -0.326f : 0.326f;
            Assert.InRange(Math.Abs(car.transform.position.x), 0.05f, 0.25f);
            // Colliders on layer 8, which matches the mask 1 << 8, block both side lanes
            // mid-glide. The car must still end within 0.02 of the lane it was heading for.
            foreach (float x in new[] { -0.326f, 0.326f })
            {
                var block = new GameObject("Block") { layer = 8 }.AddComponent<BoxCollider>();
                block.transform.position = new Vector3(x, 0, 0); block.size = new Vector3(0.2f, 1, 1);
            }
            car.mySwitchLine.Decide();
            World.Run(2f);
            Assert.InRange(car.transform.position.x, target - 0.02f, target + 0.02f);
        }

        [Fact]
        public void WeavingCarLeavesTheCenterLaneLandsOnEachLaneAndSwitchesAgain()
        {
            LineChanging weaving = null;
            Scene(() =>
            {
                weaving = Make<LineChanging>("Heavy", new Vector3(0, 0, 5));
                weaving.Right = new GameObject("RightProbe"); weaving.Left = new GameObject("LeftProbe");
            });
            // A fixed seed makes the random lane choices repeat on every run. A position is
            // recorded only when x lands exactly on a lane and differs from the last one recorded.
            UnityEngine.Random.InitState(3);
            var lanes = new System.Collections.Generic.List<float>();
            for (int i = 0; i < 600; i++)
            {
                World.Step();
                float x = weaving.transform.position.x;
                if ((x == 0f || Math.Abs(x) == 0.326f) && (lanes.Count == 0 || lanes[lanes.Count - 1] != x)) lanes.Add(x);
            }
            // The car must start in the center, land next on a side lane, and land at least once
            // more after that.
            Assert.True(lanes.Count >= 3, string.Join(" ", lanes));
            Assert.Equal(0f, lanes[0]);
            Assert.Equal(0.326f, Math.Abs(lanes[1]));
        }

        [Fact]
        public void BlockHoleSnapsSpritesToTheHoleBand()
        {
            BlockHole block = null; Transform hole = null;
            Scene(() =>
            {
                block = Make<BlockHole>("BlockHole");
                hole = new GameObject("Hole").transform;
                // Every part starts at local (9,1,2), and the checks require y and z to stay
                // unchanged while x is rewritten.
                Transform Part(string n) { var t = new GameObject(n).transform; t.SetParent(block.transform); t.localPosition = new Vector3(9, 1, 2); return t; }
                block.upToosiHole = Part("Up"); block.BlackBlockHole = Part("Black");
                block.downToosiHole = Part("Down"); block.BlackdownHole = Part("BlackDown");
                block.originalHole = hole;
            });
            void Check(float x, float shared, float down, float blackDown, float scale)
            {
                hole.position = new Vector3(x, 0, 0);
                World.Step();
                Assert.Equal(new Vector3(shared, 1, 2), block.upToosiHole.localPosition);
                Assert.Equal(new Vector3(shared, 1, 2), block.BlackBlockHole.localPosition);
                Assert.Equal(new Vector3(down, 1, 2), block.downToosiHole.localPosition);
                Assert.Equal(new Vector3(blackDown, 1, 2), block.BlackdownHole.localPosition);
                Assert.Equal(scale, block.downToosiHole.localScale.x);
            }
            // At -0.535 the lower sprite is scaled to 0.87087. From -0.455 onward the scale is
            // 1.1. Both -0.2 and -0.9 give the same positions, and -0.9 must also appear in the
            // log.
            Check(-0.535f, 0.0005f, -0.0033f, -0.0045f, 0.87087f);
            Check(-0.455f, 0.0045f, 0.00053f, 0.0014f, 1.1f);
            Check(-0.2f, 0.0065f, 0.00469f, 0.0059f, 1.1f);
            Check(-0.9f, 0.0065f, 0.00469f, 0.0059f, 1.1f);
            Assert.Contains("-0.9", World.Logs);
        }
    }
}
