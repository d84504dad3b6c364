// Stand-in for the Unity engine's components, physics queries, input and scenes: only the members
// the game's scripts call. Nothing is drawn or played; Input.mousePosition, Animator.lastTrigger,
// AudioSource.isPlaying and SceneManager.loadedSceneIndex are there for the host's part.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        // The box around the transform, in world units.
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;

        // A force over one fixed step, on a mass of 1.
        public void AddForce(Vector3 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Animator : Component
    {
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class AnimationCurve
    {
        private readonly float _timeStart, _valueStart, _timeEnd, _valueEnd;

        private AnimationCurve(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            (_timeStart, _valueStart, _timeEnd, _valueEnd) = (timeStart, valueStart, timeEnd, valueEnd);
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd);

        public float Evaluate(float time) => Mathf.Lerp(_valueStart, _valueEnd, (time - _timeStart) / (_timeEnd - _timeStart));
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        public static Camera main => FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = MathF.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
            var direction = new Vector3((2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height,
                                        (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public static class Physics
    {
        // The nearest enabled box on the mask's layers within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask)
        {
            hitInfo = default;
            foreach (var collider in Engine.Colliders())
            {
                if ((layerMask.value & 1 << collider.gameObject.layer) == 0) continue;
                Vector3 centre = collider.transform.position;
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = ray.origin[axis] - centre[axis], d = ray.direction[axis], half = collider.size[axis] / 2;
                    if (Math.Abs(d) < 1e-6f) { if (Math.Abs(o) > half) far = -1; continue; }
                    float t1 = (-half - o) / d, t2 = (half - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                maxDistance = near;
                hitInfo = new RaycastHit { transform = collider.transform, point = ray.origin + ray.direction * near };
            }
            return hitInfo.transform != null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int loadedSceneIndex = -1;

        // Ends the running scene at the frame's end; there is no scene file to load.
        public static void LoadScene(int sceneBuildIndex)
        {
            loadedSceneIndex = sceneBuildIndex;
            Engine.doomed.AddRange(Engine.objects);
        }
    }
}
