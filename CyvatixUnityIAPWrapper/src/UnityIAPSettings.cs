/*
 * Asset created from the Unity Create menu that stores the target store, the product list and the
 * app signature, all exposed read-only to the purchasing wrapper.
 */
using UnityEngine;
using Cyvatix.StoreCore;

namespace Cyvatix.UnityIAPWrapper
{
    [CreateAssetMenu(fileName = "UnityIAPSettings", menuName = "Cyvatix/UnityIAP/UnityIAPSettings")]
    public class UnityIAPSettings : ScriptableObject
    {
        [SerializeField]
        private StoreType m_storeType = StoreType.GooglePlay;
        public StoreType StoreType => m_storeType;

        [SerializeField]
        private Product[] m_products = null;
        public Product[] Products => m_products;
        
        /// <summary>
        /// Passed to the Google Play configuration as its public key on every connect attempt.
        /// </summary>
        [SerializeField]
        private string m_appSignature = string.Empty;
        public string AppSignature => m_appSignature;
    }
}
