/*
 * Page pool that reuses a page chosen by its trigger button text, instead of taking the last page
 * put in.
 */
using SOLLETIX.Helpers;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SOLLETIX.MiniGames.Taxi
{
    public class PagesPoolManager : PoolManager
    {
        public GameObject GetObject(string triggerButtonText)
        {
            GameObject pooledPage = null;
            if (_pooledObjects.Count > 0)
            {
                // Searches from the oldest pooled page; the first page whose trigger text matches
                // exactly is removed from the pool and returned.
                var node = _pooledObjects.First;

                while (node != null)
                {
                    if (node != default && node.Value.GetComponent<Page>().GetTriggerButtonName().Equals(triggerButtonText))
                    {
                        pooledPage = node.Value;
                        _pooledObjects.Remove(pooledPage);
                        break;
                    }

                    node = node.Next;
                }
            }

            if (pooledPage == null)
            {
                // A new instance is not initialized yet; callers can check Page.IsInitialized.
                pooledPage = InstantiateObject();
            }

            return pooledPage;
        }
    }
}
