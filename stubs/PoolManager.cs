// Stand-in for PoolManager (PathologicalGames), the object pooling plug-in: pools by name that spawn
// instances of their prefabs (reusing despawned ones), despawn them (also after a delay, counted on
// Engine.FrameUpdate in scaled time) and send OnSpawned/OnDespawned. Written for this project from
// the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Pools here is a plain dictionary that each SpawnPool's Awake fills. In PoolManager it is a
    /// SpawnPoolsDict, which can also create pools by name.
    /// </summary>
    public static class PoolManager
    {
        // Every live SpawnPool, under its object's name less a trailing "Pool".
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class PrefabPool
    {
        public Transform prefab;
        // Instances made (inactive) when the pool is created.
        public int preloadAmount = 1;
        // Despawned instances are kept for reuse; culling them is not done by this stand-in.
        public bool cullDespawned = false;

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        // The prefabs this pool spawns, by prefab name. The host fills it through CreatePrefabPool.
        public Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        private string poolName;

        private static readonly List<DelayedDespawn> delayed = new List<DelayedDespawn>();

        private class DelayedDespawn
        {
            public SpawnPool pool;
            public Transform instance;
            public float remaining;
        }

        private void Awake()
        {
            poolName = gameObject.name;
            if (poolName.EndsWith("Pool"))
            {
                poolName = poolName.Substring(0, poolName.Length - "Pool".Length);
            }
            PoolManager.Pools[poolName] = this;
        }

        private void OnDestroy()
        {
            SpawnPool registered;
            if (poolName != null && PoolManager.Pools.TryGetValue(poolName, out registered) && ReferenceEquals(registered, this))
            {
                PoolManager.Pools.Remove(poolName);
            }
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            prefabPools[prefabPool.prefab.name] = prefabPool;
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform instance = NewInstance(prefabPool);
                instance.gameObject.SetActive(false);
                prefabPool.despawned.Add(instance);
            }
        }

        public Transform Spawn(string prefabName)
        {
            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefabName, out prefabPool))
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                return null;
            }
            return Spawn(prefabPool);
        }

        // A prefab this pool does not know yet gets its own PrefabPool first.
        public Transform Spawn(Transform prefab)
        {
            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                if (prefabPool.prefab == prefab)
                {
                    return Spawn(prefabPool);
                }
            }
            PrefabPool created = new PrefabPool(prefab);
            CreatePrefabPool(created);
            return Spawn(created);
        }

        private Transform Spawn(PrefabPool prefabPool)
        {
            prefabPool.despawned.RemoveAll(t => t == null);
            Transform instance;
            if (prefabPool.despawned.Count > 0)
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
            }
            else
            {
                instance = NewInstance(prefabPool);
            }
            prefabPool.spawned.Add(instance);
            instance.gameObject.SetActive(true);
            Send(instance, "OnSpawned");
            return instance;
        }

        private Transform NewInstance(PrefabPool prefabPool)
        {
            GameObject clone = (GameObject)Instantiate(prefabPool.prefab.gameObject, transform);
            return clone.transform;
        }

        public void Despawn(Transform instance)
        {
            PrefabPool prefabPool = Holder(instance);
            if (prefabPool == null)
            {
                Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not spawned by this pool");
                return;
            }
            // A pending delayed despawn belongs to the spawn that queued it.
            delayed.RemoveAll(d => d.instance == instance);
            prefabPool.spawned.Remove(instance);
            prefabPool.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            Send(instance, "OnDespawned");
            instance.SetParent(transform, false);
        }

        public void Despawn(Transform instance, float seconds)
        {
            delayed.Add(new DelayedDespawn { pool = this, instance = instance, remaining = seconds });
            // The engine's Reset clears its hooks; hooking again here keeps exactly one subscription.
            Engine.FrameUpdate -= CountDelays;
            Engine.FrameUpdate += CountDelays;
        }

        public bool IsSpawned(Transform instance)
        {
            return Holder(instance) != null;
        }

        private PrefabPool Holder(Transform instance)
        {
            if (instance == null)
            {
                return null;
            }
            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                if (prefabPool.spawned.Contains(instance))
                {
                    return prefabPool;
                }
            }
            return null;
        }

        private static void CountDelays()
        {
            foreach (DelayedDespawn d in delayed.ToArray())
            {
                if (!delayed.Contains(d))
                {
                    continue;
                }
                if (d.pool == null || d.instance == null)
                {
                    delayed.Remove(d);
                    continue;
                }
                d.remaining -= Time.deltaTime;
                if (d.remaining <= 0f)
                {
                    delayed.Remove(d);
                    if (d.pool.IsSpawned(d.instance))
                    {
                        d.pool.Despawn(d.instance);
                    }
                }
            }
        }

        // As SendMessage: each component of the instance with a method of that name gets it,
        // with this pool as argument if the method takes one.
        private void Send(Transform instance, string message)
        {
            foreach (Component component in instance.GetComponentsInChildren<Component>(true))
            {
                if (component == null || component.gameObject != instance.gameObject)
                {
                    continue;
                }
                for (Type type = component.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                {
                    MethodInfo method = FindMessage(type, message);
                    if (method != null)
                    {
                        object[] args = method.GetParameters().Length == 1 ? new object[] { this } : null;
                        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
                        break;
                    }
                }
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.Name != message)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0 || (parameters.Length == 1 && parameters[0].ParameterType.IsAssignableFrom(typeof(SpawnPool))))
                {
                    return method;
                }
            }
            return null;
        }
    }
}
