using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.Helpers
{
    /// <summary>
    /// Pool that deactivates returned objects and creates new ones when empty.
    /// </summary>
    public class PoolManager : MonoBehaviour
    {
        [SerializeField]
        protected GameObject _gameObjectPrefab;
        [SerializeField]
        protected int _objectQuantity;

        protected LinkedList<GameObject> _pooledObjects = new LinkedList<GameObject>();

        /// <summary>
        /// Nothing stops the same object from being added twice, which would let two callers
        /// receive it.
        /// </summary>
        public void PutObject(GameObject gameObject)
        {
            gameObject.SetActive(false);
            _pooledObjects.AddLast(gameObject);
        }

        /// <summary>
        /// Getting the last object that was put into the pool.
        /// Last object is the simples one to remove from the linked list data structure.
        /// </summary>
        public GameObject GetObject()
        {
            // Returned objects stay inactive; callers must activate them.
            if (_pooledObjects.Count > 0)
            {
                var pooledObject = _pooledObjects.Last;
                _pooledObjects.RemoveLast();
                return pooledObject.Value;
            }

            return InstantiateObject();
        }

        /// <summary>
        /// Just a context menu method we can call from the inspector.
        /// </summary>
        [ContextMenu("Initialize Pool")]
        public void InitializePool()
        {
            for (int i = 0; i < _objectQuantity; i++)
            {
                GameObject gameObject = InstantiateObject();
                PutObject(gameObject);
            }
        }

        /// <summary>
        /// Put this method in a method because it is used multiple times in this class.
        /// </summary>
        protected GameObject InstantiateObject()
        {
            // New objects are parented under the pool transform.
            return Instantiate(_gameObjectPrefab, transform);
        }
    }
}
