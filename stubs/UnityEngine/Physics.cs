// Stands in for the Unity engine (UnityEngine): physics queries over the scene's box colliders,
// only the members the scripts call. Boxes are axis-aligned: a collider's rotation is not used.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// A box of the given size around the object's position plus center.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box on a layer in layerMask that the ray enters within maxDistance. A box
        /// that holds the ray's origin is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject sceneObject in GameObject.m_SceneObjects)
            {
                BoxCollider box = sceneObject.GetComponent<BoxCollider>();
                if (box == null || !sceneObject.activeInHierarchy || ((1 << sceneObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                float limit = found ? hitInfo.distance : maxDistance;
                if (Enter(ray, box, limit, out float distance, out Vector3 normal))
                {
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, normal = normal, distance = distance, collider = box };
                    found = true;
                }
            }
            return found;
        }

        private static bool Enter(Ray ray, BoxCollider box, float maxDistance, out float distance, out Vector3 normal)
        {
            // The box is built from the position plus center and size exactly as given. Unity
            // scales a box collider's center and size by the transform's scale, but this stub
            // ignores the object's scale, so a scaled object keeps its unscaled box here.
            Vector3 middle = box.transform.position + box.center;
            float near = 0f;
            float far = maxDistance;
            int enteringAxis = -1;
            float enteringSign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis];
                float direction = ray.direction[axis];
                float min = middle[axis] - box.size[axis] * 0.5f;
                float max = middle[axis] + box.size[axis] * 0.5f;
                if (Math.Abs(direction) < 1e-8f)
                {
                    if (origin < min || origin > max)
                    {
                        distance = 0f;
                        normal = Vector3.zero;
                        return false;
                    }
                    continue;
                }
                float enter = ((direction > 0f ? min : max) - origin) / direction;
                float exit = ((direction > 0f ? max : min) - origin) / direction;
                if (enter > near)
                {
                    near = enter;
                    enteringAxis = axis;
                    enteringSign = direction > 0f ? -1f : 1f;
                }
                far = Math.Min(far, exit);
            }
            distance = near;
            normal = new Vector3(enteringAxis == 0 ? enteringSign : 0f, enteringAxis == 1 ? enteringSign : 0f, enteringAxis == 2 ? enteringSign : 0f);
            return enteringAxis >= 0 && near <= far;
        }
    }
}
