/*
 * Reuses instances: GPool hands out prefab clones and TPool hands out PoolObject instances, each
 * through PoolItem wrappers whose poolActive flag marks an item as handed out. Get scans the list
 * for the first item not in use and creates a new one only when every tracked item is busy.
 * MegaPool holds a list of Pool objects sized by Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belnoren {
    public class Pool {

    }

    public static class MegaPool {
        private static List<Pool> pools;
        
        public static void Initialize(int _pools = 25) {
            pools = new List<Pool>(_pools);
        }

        public static void NewGameObjectPool(GameObject go) {
        }

        public static void NewPool(GameObject go) {
        }

        public static void NewPool(PoolObject go) {
        }
    }


    public class GPool : Pool {
        GameObject mPrefab;
        private List<PoolItem<GameObject>> pool;

        public GPool(GameObject _prefab, int _expected = 32) {
            mPrefab = _prefab;
            pool = new List<PoolItem<GameObject>>(_expected);
        }

        /// <summary>
        /// Linear scan, so the cost grows with the number of items ever created.
        /// </summary>
        public GameObject Get() {
            foreach (PoolItem<GameObject> item in pool) {
                if (!item.poolActive) {
                    item.poolActive = true;
                    return item.instance;
                }
            }
            // The new clone is stored already active, since PoolItem defaults _active to true.
            GameObject newGO = GameObject.Instantiate(mPrefab);
            pool.Add(new PoolItem<GameObject>(newGO));
            return newGO;
        }
    }

    public class TPool : Pool {

        GameObject mPrefab;
        private List<PoolItem<PoolObject>> pool;

        public TPool(int _expected = 32) {
            pool = new List<PoolItem<PoolObject>>(_expected);
        }

        public TPool(GameObject _prefab, int _expected = 32) {
            mPrefab = _prefab;
            pool = new List<PoolItem<PoolObject>>(_expected);
        }

        public PoolObject Get() {
            foreach (PoolItem<PoolObject> item in pool) {
                if (!item.poolActive) {
                    item.poolActive = true;
                    return item.instance;
                }
            }

            // With a prefab, the result is the clone's PoolObject component, null when the prefab
            // has none; without one, a plain PoolObject is made and tracked.
            if (mPrefab != null) {
                GameObject newGO = GameObject.Instantiate(mPrefab);
                return newGO.GetComponent<PoolObject>();
            } else {
                PoolObject newObject = new PoolObject();
                pool.Add(new PoolItem<PoolObject>(newObject));
                return newObject;
            }
        }
    }

    /// <summary>
    /// Pairs a pooled value with its in-use flag; the flag is public so pools can flip it.
    /// </summary>
    class PoolItem <T>{
        public bool poolActive = false;
        public T instance;

        public PoolItem(T _instance, bool _active = true) {
            this.instance = _instance;
            this.poolActive = _active;
        }
    }

    /// <summary>
    /// Hooks for pooled objects; the base versions do nothing.
    /// </summary>
    public class PoolObject {

        public virtual void OnCreate() {

        }

        public virtual void OnGet() {

        }

        public virtual void OnReturn() {

        }
    }
}
