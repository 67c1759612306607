/*
 * Runs in-app purchases as a scene singleton that Awake stores in _instence. Each public buy
 * method passes its product id to BuyProductID, which asks BillingService to buy and, on success,
 * calls GrantProduct. GrantProduct either sets the saved "RemoveAds" flag for the no-ads id or
 * raises the saved "Coins" total for a coin pack. RestorePurchases uses the same grant path for
 * the no-ads id. Update then watches the saved flag and hides the no-ads and restore buttons once
 * it is set.
 */
using UnityEngine;

namespace CompleteProject
{
    public class Purchase : MonoBehaviour
    {
        /// <summary>
        /// Read by PurchesButtons. It stays null until Awake runs, and a second Purchase in the
        /// scene would replace it.
        /// </summary>
        public  static Purchase _instence;

        public GameObject noAdsButtonINSetting;
        public GameObject RestoreButton;
        public GameObject noAdsButtonINGameOver;

        // Ids for items


        public static string PRODUCT_COINS_20000 = "coins20000";
        /// <summary>
        /// Every id other than NO_ADS must be "coins" followed by digits, because GrantProduct
        /// parses the amount from that suffix.
        /// </summary>
        public static string PRODUCT_COINS_45000 = "coins45000";
        public static string PRODUCT_COINS_100000 = "coins100000";
        public static string PRODUCT_COINS_220000 = "coins220000";
        public static string NO_ADS = "orbianoads";

        void Awake()
        {
            _instence = this;
        }

        void Start()
        {
            noAdsButtonINSetting.SetActive(false);
            RestoreButton.SetActive(false);
        }

        void Update()
        {
            // This is polled every frame, so once the flag is 1 the buttons are switched off again
            // even if something reactivates them.
            if(PlayerSaveManager.GetInt("RemoveAds")==1)
            {
                noAdsButtonINSetting.SetActive(false);    
                noAdsButtonINGameOver.SetActive(false); 
                RestoreButton.SetActive(false);    
            }
        }

        public void InitializePurchasing() 
        {
           
        }

        private bool IsInitialized()
        {
            return true;
        }

        public void PRODUCT_C_20000() 
        {
            BuyProductID(PRODUCT_COINS_20000);
        }

        public void PRODUCT_C_45000() 
        {
            BuyProductID(PRODUCT_COINS_45000);
        }

        public void PRODUCT_C_100000() 
        {
            BuyProductID(PRODUCT_COINS_100000);
        }

        public void PRODUCT_C_220000() 
        {
            BuyProductID(PRODUCT_COINS_220000);
        }

        public void NO_ads() 
        {
            BuyProductID(NO_ADS);
        }

        /// <summary>
        /// Every buy method funnels its product id through here. What the store answers paid is
        /// granted: a coin pack adds the coins its id names, the no-ads product sets "RemoveAds".
        /// </summary>
        void BuyProductID(string productId)
        {
            if (BillingService.Buy(productId))
            {
                GrantProduct(productId);
            }
        }

        /// <summary>
        /// Grants the no-ads product again when the store finds it bought before.
        /// </summary>
        public void RestorePurchases()
        {
            if (BillingService.Restore().Contains(NO_ADS))
            {
                GrantProduct(NO_ADS);
            }
        }

        void GrantProduct(string productId)
        {
            if (productId == NO_ADS)
            {
                PlayerSaveManager.SetInt("RemoveAds", 1);
            }
            else
            {
                // Example: "coins45000" minus its five-letter prefix leaves "45000", so 45000 is
                // added to the saved total.
                int coins = int.Parse(productId.Substring("coins".Length));
                PlayerSaveManager.SetInt("Coins", PlayerSaveManager.GetInt("Coins") + coins);
            }
        }


    }
}
