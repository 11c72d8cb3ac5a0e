/*
 * Store button for one product: Start looks up its config, draws it and subscribes to the store
 * refresh event, which ProcessDestroy removes. Owned products show a localized owned text; others
 * show the store's localized price and buy on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class NorsalixIapButtonView : NorsalixCommButtonView {
    public StoreProductId productId;
    private StoreConfigData storeData;

    public Text priceText;
    public Text nameText;

    public bool resetPos;
    public Vector3 resetPricePos = Vector3.zero;

    /// <summary>
    /// Convenient way to get the Singleton instance.
    /// </summary>
    public NorsalixStoreController storeController { get { return NorsalixStoreController.Instance; } }

    void Start () {
        storeData = gameData.GetStoreConfigData(productId);
        // A missing config returns early, so the button is never drawn or subscribed to refresh
        // events.
        if(storeData==null){
            Debug.LogError("Target Store ConfigData Not Exist !!");
            return;
        }

        InitButtonStatus();

        NorsalixEvents.refreshStoreItemEvent += InitButtonStatus;
    }

    protected override void ProcessDestroy(){
        base.ProcessDestroy();
        NorsalixEvents.refreshStoreItemEvent -= InitButtonStatus;
    }

    private void InitButtonStatus(){
        //保证去除广告的样式正常
        if(Application.platform == RuntimePlatform.Android && productId == StoreProductId.Noads && resetPos){
            Vector3 pos = transform.localPosition;
            pos.x = 0;
            transform.localPosition= pos;
        }

        if(storeController.IsPurchased(storeData)){
            priceText.text = productId==StoreProductId.Noads?
                GameLocalization.Get("txt_store_adsremoved") :
                GameLocalization.Get("txt_store_unlocked");
            
            if(productId== StoreProductId.Noads && resetPos){
                nameText.gameObject.SetActive(false);
                priceText.transform.localPosition = resetPricePos;
            }
            return;
        }

        if(storeData.isConsumable){
            // Fills the XXXX placeholder with the reward count, e.g. "XXXX Coins" with 500 becomes
            // "500 Coins"; later refreshes find no placeholder, so the first count stays.
            nameText.text = nameText.text.Replace("XXXX",storeData.rewardCount.ToString());
        }

        priceText.text = storeController.GetLocalizedPriceString(storeData.productId);
    }

    public override void OnBtnClickEvent ()
    {
        base.OnBtnClickEvent ();
        // Owned items only log a warning, so a click never starts a second purchase.
        if (storeController.IsPurchased(storeData)) {
            Debug.LogWarning("Already Have Item");
            return;
        }

        storeController.PurchaseProduct(storeData.productId);
    }
}
