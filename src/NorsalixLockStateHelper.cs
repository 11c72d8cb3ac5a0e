/*
 * Shows and tracks one item's lock: a gold price (0), an in-app purchase (1) or a rewarded ad (2).
 * InitLockData stores the data, draws it and subscribes to ad and store refresh events, which
 * OnDestroy removes. UpdateLockState hides all panels, shows the one that applies and sets
 * curLockType, where -1 means unlocked; TryUnlock acts on curLockType.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NorsalixLockStateHelper : MonoBehaviour {
    public LockStateData lockData;
    public GameObject iapPanel, pricePanel;
    public Text priceText;
    public GameObject rvUi;

    protected int curLockType;

    /// <summary>
    /// Only sets lockData on the new component; nothing is drawn or subscribed until InitLockData
    /// is called on it.
    /// </summary>
    public NorsalixLockStateHelper AddLockStateHelper(GameObject pTarget,LockStateData pLockData){
        NorsalixLockStateHelper lockHelper = pTarget.AddComponent<NorsalixLockStateHelper>();
        lockHelper.lockData = pLockData;
        return lockHelper;
    }

    private void Start(){
    }

    void OnDestroy(){
        NorsalixEvents.refreshRvStatusEvent-= UpdateLockState;
        NorsalixEvents.refreshStoreItemEvent -= UpdateLockState;
    }

    public virtual void InitLockData(LockStateData pLockData){
        lockData = pLockData;
        UpdateLockState();

        NorsalixEvents.refreshRvStatusEvent += UpdateLockState;
        NorsalixEvents.refreshStoreItemEvent += UpdateLockState;
    }

    /// <summary>
    /// Without data the item counts as unlocked; otherwise this relies on curLockType from the last
    /// UpdateLockState.
    /// </summary>
    public virtual bool IsLocked(){
        if(lockData==null){
            return false;
        }
        return curLockType != -1;
    }

    protected virtual void UpdateLockState(){
        SetUiActive(iapPanel,false);
        SetUiActive(pricePanel,false);
        SetUiActive(rvUi,false);

        SetPriceText();
        curLockType = lockData.lockType;

        switch(lockData.lockType){
            case 0: //Pirce
                // Gold and ad unlocks are kept in GameData's tempUnlockedList by uniqId; a price
                // of zero or less counts as unlocked.
                if(lockData.price>0 && !GameData.Instance.tempUnlockedList.Contains(lockData.uniqId)){
                    SetUiActive(pricePanel,true);
                    SetPriceText();
                }else{
                    curLockType = -1;
                }
                break;
            case 1: //IAP
                if(!NorsalixStoreController.Instance.IsPurchased(lockData.productId)){
                    SetUiActive(iapPanel,true);
                }else{
                    curLockType = -1;
                }
                break;
            case 2: //Ads
                if(!GameData.Instance.tempUnlockedList.Contains(lockData.uniqId)){
                    if(SelneLiaManager.Instance.IsRvReady){
                        SetUiActive(rvUi,true);
                    }else if(!NorsalixStoreController.Instance.IsPurchased(lockData.productId)){
                        /// Ads not ready => Lock by Iap!!
                        curLockType=1;
                        SetUiActive(iapPanel,true);
                    }else{
                        // With no ad ready but the product already owned, the item counts as
                        // unlocked.
                        curLockType = -1;
                    }
                }else{
                    curLockType = -1;
                }
                break;
        }
    }

    private void SetUiActive(GameObject pUi,bool pActive){
        if(pUi==null){
            return;
        }
        pUi.SetActive(pActive);
    }

    private void SetPriceText(){
        if(priceText==null){
            return;
        }
        priceText.text = lockData.price.ToString();
    }

    public virtual void TryUnlock(){
        switch(curLockType){
            case 0: //Pirce
                // Without enough gold nothing changes: 80 gold against a price of 100 stays
                // locked, while 150 gold leaves 50 and unlocks the item.
                if(GameData.Instance.settingData.goldCount>=lockData.price){
                    GameData.Instance.settingData.goldCount-=lockData.price;
                    GameData.Instance.SaveSettingData();
                    GameData.Instance.tempUnlockedList.Add(lockData.uniqId);
                }
                break;
            case 1: //IAP
                // A paid purchase redraws through refreshStoreItemEvent.
                NorsalixStoreController.Instance.PurchaseProduct(lockData.productId);
                break;
            case 2: //Ads
                // After the ad, a successful view adds uniqId to the unlocked list and the panels
                // are redrawn.
                SelneLiaManager.Instance.ShowRvAds((pRes)=>{
                    if(pRes){
                        GameData.Instance.tempUnlockedList.Add(lockData.uniqId);
                    }
                    UpdateLockState();
                });
                break;
        }
        // Redraws right away for every lock type, so a gold unlock shows at once, separately from
        // the ad callback's own redraw.
        UpdateLockState();
    }
}
