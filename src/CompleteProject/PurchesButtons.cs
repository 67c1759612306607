/*
 * Forwards each UI button click to the matching method on the Purchase singleton, so these buttons
 * need no scene reference to it. Purchase must have run Awake before any click, or _instence is
 * null.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace CompleteProject
{
    public class PurchesButtons : MonoBehaviour
    {

        public void PRODUCT_C_20000() 
        {
            Purchase._instence.PRODUCT_C_20000();
        }

        public void PRODUCT_C_45000() 
        {
            Purchase._instence.PRODUCT_C_45000();
        }

        public void PRODUCT_C_100000() 
        {
            Purchase._instence.PRODUCT_C_100000();
        }

        public void PRODUCT_C_220000() 
        {
            Purchase._instence.PRODUCT_C_220000();
        }

        public void Noads() 
        {
            Purchase._instence.NO_ads();
        }

        public void Restore()
        {
            Purchase._instence.RestorePurchases();
        }
    }
}
