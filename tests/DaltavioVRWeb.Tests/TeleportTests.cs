/*
 * Tests the teleport arc through HostScene's rig. Each test loads the Test scene, adds
 * axis-aligned boxes on chosen layers, and builds a rig whose hand sits at m_Hand with a given
 * pitch. CastRay fills RaySegments and Destination and decides TeleportationPossible. The
 * visualizer then copies these into a LineRenderer and a destination marker, styled by
 * possibility. The Teleporter drives both from stick input in its Update.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using VRWebHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaltavioVRWeb.Tests
{
    public class TeleportTests
    {
        /// <summary>
        /// Every arc must start at this point (checked in ArcLandsOnATeleportFloor).
        /// </summary>
        private static readonly Vector3 m_Hand = new Vector3(0f, 1.5f, 0f);

        /// <summary>
        /// The scene is loaded first, then the boxes are added, and only then is the rig built at
        /// m_Hand with the given pitch.
        /// </summary>
        private static HostScene.TeleportRig Rig(float pitch, params (int layer, Vector3 center, Vector3 size)[] boxes)
        {
            SceneManager.LoadScene("Test");
            foreach ((int layer, Vector3 center, Vector3 size) in boxes)
            {
                HostScene.Box("Box", layer, center, size);
            }
            return HostScene.Teleport(m_Hand, pitch);
        }

        private static float ArcLength(Vector3[] points)
        {
            // The arc length is the sum of the distances between consecutive points: n points give
            // n-1 segments. An empty array makes the count -1, and Enumerable.Range throws.
            return Enumerable.Range(1, points.Length - 1).Sum(i => Vector3.Distance(points[i - 1], points[i]));
        }

        [Fact]
        public void ArcLandsOnATeleportFloor()
        {
            // The floor box is centred at y -0.5 and is 1 unit tall, so its top face is at y 0. It
            // spans 100 units, wide enough that the arc lands on it.
            HostScene.TeleportRig rig = Rig(30f, (HostScene.TeleportLayer, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f)));

            rig.Caster.CastRay();

            Assert.True(rig.Caster.TeleportationPossible);
            Assert.Equal(0f, rig.Caster.Destination.y, 3);
            Assert.InRange(rig.Caster.Destination.z, 1f, 4f);
            // The arc's points run from the hand to the landing point, so the destination is the
            // last segment point.
            Assert.Equal(rig.Caster.Destination, rig.Caster.RaySegments.Last());
            Assert.Equal(m_Hand, rig.Caster.RaySegments.First());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ArcOnAWallSideOrOffTheTeleportLayerIsNotPossible(bool wall)
        {
            // The wall case casts level (pitch 0) at a box spanning z 2.5 to 3.5 and y 0 to 5.
            // From the hand at height 1.5 it hits the near face at z 2.5, which is a side, not a
            // top. The other case is the usual floor on layer 0 instead of the teleport layer.
            HostScene.TeleportRig rig = wall
                ? Rig(0f, (HostScene.TeleportLayer, new Vector3(0f, 2.5f, 3f), new Vector3(10f, 5f, 1f)))
                : Rig(30f, (0, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f)));

            rig.Caster.CastRay();

            Assert.False(rig.Caster.TeleportationPossible);
            // Something was hit: the arc ends on the wall's side or on the floor's top.
            Assert.Equal(wall ? 2.5f : 0f, wall ? rig.Caster.Destination.z : rig.Caster.Destination.y, 3);
        }

        [Fact]
        public void ArcWithNothingToHitStopsJustPastThirtyUnits()
        {
            HostScene.TeleportRig rig = Rig(-20f);

            rig.Caster.CastRay();

            Assert.False(rig.Caster.TeleportationPossible);
            // With no boxes the arc runs to its length limit. The range allows the last segment to
            // overshoot 30 by up to half a unit.
            Assert.InRange(ArcLength(rig.Caster.RaySegments), 30f, 30.5f);
        }

        [Fact]
        public void StartPutsTheMarkerUnderTheDestinationMarkerAndHidesBoth()
        {
            HostScene.TeleportRig rig = Rig(30f);

            // No cast has run, yet rig setup has already instantiated the marker prefab
            // (Instantiate adds the "(Clone)" suffix) as the destination marker's only child and
            // hidden both visuals.
            Assert.Equal(1, rig.DestinationMarker.transform.childCount);
            Assert.Equal("TeleporterDestinationMarker(Clone)", rig.DestinationMarker.transform.GetChild(0).gameObject.name);
            Assert.False(rig.RayVisual.activeSelf);
            Assert.False(rig.DestinationMarker.activeSelf);
        }

        [Fact]
        public void UpdateVisualsDrawsTheArcAndStylesItByWhetherItIsPossible()
        {
            HostScene.TeleportRig rig = Rig(30f, (HostScene.TeleportLayer, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f)));
            LineRenderer line = rig.RayVisual.GetComponent<LineRenderer>();

            rig.Caster.CastRay();
            rig.Visualizor.UpdateVisuals(rig.Caster);

            // Every LineRenderer position must equal the caster's segment point at the same index.
            Assert.Equal(rig.Caster.RaySegments, Enumerable.Range(0, line.positionCount).Select(line.GetPosition));
            Assert.Equal(rig.Caster.Destination, rig.DestinationMarker.transform.position);
            // MarkerRenderer reaches the renderer of the marker under the destination marker. Both
            // materials switch between the Possible and Impossible variants together.
            Assert.Equal(("PossibleMarker", "PossibleRay"), (HostScene.MarkerRenderer(rig).material.name, line.material.name));

            // Far past the floor's edge nothing is hit.
            rig.Caster.transform.position = new Vector3(0f, 1.5f, 200f);
            rig.Caster.CastRay();
            rig.Visualizor.UpdateVisuals(rig.Caster);

            // When nothing is hit, the line still shows every segment of the arc.
            Assert.Equal(rig.Caster.RaySegments.Length, line.positionCount);
            Assert.Equal(("ImpossibleMarker", "ImpossibleRay"), (HostScene.MarkerRenderer(rig).material.name, line.material.name));
        }

        [Fact]
        public void TeleporterShowsTheArcWhileTheStickIsForwardAndHidesItOnRelease()
        {
            HostScene.TeleportRig rig = Rig(30f, (HostScene.TeleportLayer, new Vector3(0f, -0.5f, 0f), new Vector3(100f, 1f, 100f)));
            GameObject hand = rig.Teleporter.gameObject;

            rig.Teleporter.Input.SetStickForward(true);
            // Update is run by hand to stand in for one frame. With the stick forward it casts and
            // shows both visuals in that same call.
            hand.SendMessage("Update");

            Assert.True(rig.RayVisual.activeSelf && rig.DestinationMarker.activeSelf);
            Assert.True(rig.Caster.TeleportationPossible);
            Assert.Equal(rig.Caster.RaySegments.Length, rig.RayVisual.GetComponent<LineRenderer>().positionCount);
            Assert.Equal(rig.Caster.Destination, rig.DestinationMarker.transform.position);

            rig.Teleporter.Input.SetStickForward(false);
            hand.SendMessage("Update");

            // Releasing the stick hides both the ray and the marker on the next Update.
            Assert.False(rig.RayVisual.activeSelf || rig.DestinationMarker.activeSelf);
        }
    }
}
