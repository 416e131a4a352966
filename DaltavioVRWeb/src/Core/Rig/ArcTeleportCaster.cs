/*
 * Simulates a projectile launched from this transform along its forward direction under gravity,
 * stepping with a fixed time step and recording each point as a ray segment. Every step raycasts
 * from the previous point toward the new one. The first hit ends the arc at the hit point;
 * otherwise the arc stops after 500 steps or once its length passes MaxArcLength. The last
 * recorded point becomes the destination. Teleporting is possible only if the hit collider is on a
 * layer in the teleport mask and its normal is within 25 degrees of up. DestinationRotation is not
 * changed here.
 */
using UnityEngine;

namespace Daltavio.VRWeb.Core.Rig
{
    public class ArcTeleportCaster : TeleportCaster
    {
        private const float Gravity = 9.8f;
        private const float VelocityMagnitude = 10f;
        private const float TimeStep = .01f;
        private const float MaxArcLength = 30;
        private const float MaxValidSlopeAngle = 25;

        public override void CastRay()
        {
            RaycastHit hit = new RaycastHit();

            //Set values needed.
            float arclength = 0f;


            Vector3 position = transform.position;
            Vector3 previousPos = position;

            m_RaySegments.Clear();
            m_RaySegments.Add(position);

            //Make the initial velocity of the projection.
            Vector3 velocity = transform.forward * VelocityMagnitude;

            // Make the initial acceleration of the projection.
            Vector3 acceleration = new Vector3(0f, -Gravity, 0f);

            //Projects the arc over a certain amount of steps.
            for (var i = 0; i < 500; i++)
            {
                //Add the accelration to the velocity and the velocity to the position projection.
                velocity += acceleration * TimeStep;

                // At 10 m/s and 0.01 s, the first step is about 0.1 m. A level cast only speeds
                // up, so it passes 30 m within about 300 steps.
                position += velocity * TimeStep;
                Ray r = new Ray(previousPos, position - previousPos);

                float stepLength = Vector3.Distance(position, previousPos);
                // The cast reaches 10% past the new point, so consecutive casts overlap and a
                // surface right at a step boundary is not skipped.
                float scaledStepLength = stepLength * 1.1f;

                if (Physics.Raycast(r, out hit, scaledStepLength, m_RaycastLayerMask)) 
                {
                    // On a hit, the arc ends exactly on the surface, and only the distance up to
                    // the hit is added to the length.
                    m_RaySegments.Add(hit.point);
                    arclength += Vector3.Distance(previousPos, hit.point);
                    break;
                }
                arclength += stepLength;
                m_RaySegments.Add(position);
                previousPos = position;

                // The check runs after the step is added, so the final length can exceed 30 by up
                // to one step.
                if (arclength > MaxArcLength)
                {
                    break;
                }
            }

            // Without a hit, the destination is the last simulated point in mid-air. The failed
            // raycast leaves hit without a transform, so validation returns false.
            m_Destination = m_RaySegments[m_RaySegments.Count - 1];
            m_TeleportationPossible = ValidateResults(hit);
        }

        //Check if the results are valid.
        private bool ValidateResults(RaycastHit hit)
        {
            if (hit.transform == null) {
                return false;
            }
            // The layer index becomes a single bit, e.g. layer 8 gives 256, which is tested
            // against the teleport mask.
            int teleportLayer = 1 << hit.collider.gameObject.layer;
            bool isTeleportLayer = (teleportLayer & m_TeleportLayerMask) != 0;
            if (!isTeleportLayer) {
                return false;
            }
            // This is 0 for a flat floor and 90 for a vertical wall; only angles up to 25 pass.
            var upAngle = Vector3.Angle(Vector3.up, hit.normal);
            bool validAngle = upAngle <= MaxValidSlopeAngle;
            if (!validAngle) {
                return false;
            }
            return true;
        }
    }
}
