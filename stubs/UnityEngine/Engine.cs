// Stand-in for the Unity engine (UnityEngine): the player loop and scene loading as Unity runs them for
// MathDunk's scripts, driven by a host (the example). Not Unity; a plain replacement that lets the scripts run.
// Awake and OnEnable on every active component of a scene once its fields are wired, then Start, then Update
// each frame; OnDisable on deactivation and unload; coroutines resumed by game time (scaled by Time.timeScale).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Scene
        {
            public string name;
            public readonly List<GameObject> roots = new List<GameObject>();
            public bool live;
        }

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static Scene scene;
        internal static string pendingScene;
        public const float frameTime = 0.05f;

        // 씬 이름과 그 씬을 만드는 함수 (오브젝트 생성, 필드 연결)
        public static void AddScene(string sceneName, Action build) => builders[sceneName] = build;

        public static string sceneName => scene?.name;
        static bool busy => pendingScene != null || coroutines.Count > 0;

        // 활성 여부와 상관없이 씬의 모든 오브젝트, 계층 순서
        public static IEnumerable<GameObject> objects => scene == null ? Enumerable.Empty<GameObject>() : scene.roots.ToList().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject gameObject) =>
            new[] { gameObject }.Concat(gameObject.transform.children.ToList().SelectMany(child => Tree(child.gameObject)));

        public static void Load(string name)
        {
            if (scene != null)
            {
                foreach (GameObject gameObject in objects.Where(o => o.activeInHierarchy))
                    foreach (MonoBehaviour behaviour in Behaviours(gameObject).Where(b => b.awoken && b.enabled))
                        Send(behaviour, "OnDisable");
            }
            coroutines.Clear();
            pendingScene = null;
            scene = new Scene { name = name };
            builders[name]();
            scene.live = true;
            foreach (GameObject root in scene.roots.ToList()) Activate(root);
            CallStart();
        }

        public static void Frame()
        {
            CallStart();
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => b.started))
                Send(behaviour, "Update");
            Time.time += frameTime * Time.timeScale;
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (Time.time >= coroutine.resumeAt && coroutines.Contains(coroutine) && !coroutine.Step()) coroutines.Remove(coroutine);
            }
            Input.EndFrame();
            if (pendingScene != null) Load(pendingScene);
        }

        // 기다리는 코루틴이 없을 때까지 프레임 실행 (최대 게임 시간 maxSeconds 만큼)
        public static void RunUntilIdle(float maxSeconds = 60)
        {
            for (int frame = 0; busy && frame < maxSeconds / frameTime; frame++) Frame();
        }

        static void CallStart()
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        static List<MonoBehaviour> ActiveBehaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(Behaviours).Where(b => b.enabled).ToList();

        static IEnumerable<MonoBehaviour> Behaviours(GameObject gameObject) => gameObject.components.OfType<MonoBehaviour>().ToList();

        internal static void Activate(GameObject gameObject)
        {
            if (scene == null || !scene.live || !gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in Behaviours(gameObject))
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled) Send(behaviour, "OnEnable");
            }
            foreach (Transform child in gameObject.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject gameObject)
        {
            if (scene == null || !scene.live || !gameObject.activeInHierarchy) return;
            foreach (GameObject active in Tree(gameObject).Where(o => o.activeInHierarchy))
                foreach (MonoBehaviour behaviour in Behaviours(active).Where(b => b.awoken && b.enabled))
                    Send(behaviour, "OnDisable");
        }

        // Unity 메시지: 스크립트에 있는 (private 포함) 같은 이름의 메서드 호출
        internal static void Send(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
                methods[(type, methodName)] = method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogError(e.InnerException);
            }
        }

        // Unity 처럼 스크립트 예외는 기록하고 계속
        public static void LogError(Exception e) => Console.Error.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Unity 처럼 현재 프레임이 끝날 때 씬 교체
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Networking
{
    // LoginManager 이 이 네임스페이스를 쓰지만 호출하는 것은 없음
    public class UnityWebRequest
    {
    }
}
