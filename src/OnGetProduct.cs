/*
 * Maps store product ids to coin and hard-coin rewards and applies them when a purchase completes.
 * OnGetProduct subscribes to InAppPurchaseManager.OnFinishedPurchase while enabled. Each
 * successful purchase with a listed id adds its rewards to GuiManager's totals, may save the
 * "topsecret" flag, and, for car products, raises the static OnCarPurchased. On Start, purchases
 * are restored only while that flag is unsaved.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class PurchaseIds
{
    public enum codes
    {
        none,
        no_ads,
        gold1,
        gold2,
        gold3,
        extra,
        xmas_car,
        classic_car,
    }
    public class ProductInfo
    {
        public codes code;
        public string id = string.Empty;
        public int coins;
        public int hardCoins;

        public ProductInfo(codes _code, string _id, int _coins, int _hardCoins)
        {
            this.code = _code;
            this.id = _id;
            this.coins = _coins;
            this.hardCoins = _hardCoins;
        }
    }

    /// <summary>
    /// Lookups scan this list in order and return the first match, comparing ids ordinally, so
    /// matching is case-sensitive. The extra code uses the id "xmas".
    /// </summary>
    public static readonly List<ProductInfo> ids = new List<ProductInfo>() {
        new ProductInfo(codes.none, "none", 0, 0),
        new ProductInfo(codes.no_ads, "no_ads", 6000, 50),
        new ProductInfo(codes.gold1, "gold1", 0, 200),
        new ProductInfo(codes.gold2, "gold2", 0, 500),
        new ProductInfo(codes.gold3, "gold3", 0, 1500),
        new ProductInfo(codes.extra, "xmas", 2000, 500),
        new ProductInfo(codes.xmas_car, "xmas_car", 0, 0),
        new ProductInfo(codes.classic_car, "classic_car", 0, 0),
    };

    /// <summary>
    /// Returns null when no id matches; GetProductByCode below behaves the same way for codes.
    /// </summary>
    public static ProductInfo GetProductById(string idFind)
    {
        ProductInfo product = null;
        foreach (ProductInfo pinfo in ids)
        {
            if (string.Equals(pinfo.id, idFind, StringComparison.Ordinal))
            {
                product = pinfo;
                break;
            }
        }
        return product;
    }

    public static ProductInfo GetProductByCode(codes codeFind)
    {
        ProductInfo product = null;
        foreach (ProductInfo pinfo in ids)
        {
            if (pinfo.code == codeFind)
            {
                product = pinfo;
                break;
            }
        }
        return product;
    }

    public static bool CheckIfIdExists(string idFind)
    {
        bool exists = false;
        foreach (ProductInfo pinfo in ids)
        {
            if (string.Equals(pinfo.id, idFind, StringComparison.Ordinal))
            {
                exists = true;
                break;
            }
        }
        return exists;
    }
}
public class OnGetProduct : MonoBehaviour
{    
    public delegate void EventHandler();
    /// <summary>
    /// Static and shared by all instances, so handlers stay attached regardless of which
    /// OnGetProduct is enabled.
    /// </summary>
    public static EventHandler OnCarPurchased;
    public bool anyPurchaseRemoveAds;

    public static void NotifyCarPurchase()
    {
        if (OnCarPurchased != null)
            OnCarPurchased();
    }

    void OnEnable()
    {
        // Because the handler is added in OnEnable and removed in OnDisable, purchases that finish
        // while this component is disabled grant nothing here.
        InAppPurchaseManager.OnFinishedPurchase  += GetProduct;
    }

    void OnDisable()
    {
        InAppPurchaseManager.OnFinishedPurchase  -= GetProduct;
    }

    void Start()
    {
        if (!SerializationManager.ReadFileBool("topsecret", false))
        {
            InAppPurchaseManager.instance.RestorePurchases();
        }
    }

    void GetProduct(bool success, string id)
    {
        if (!success) return;
        // Failed purchases and unlisted ids return before any reward, which also keeps product
        // from being null below.
        if (!PurchaseIds.CheckIfIdExists(id)) return;
        PurchaseIds.ProductInfo product = PurchaseIds.GetProductById(id);

        GuiManager.coins += product.coins;
        GuiManager.hardCoins += product.hardCoins;

        // With anyPurchaseRemoveAds set, every rewarded purchase saves the flag, which stops later
        // Starts from restoring purchases.
        if (anyPurchaseRemoveAds || product.code == PurchaseIds.codes.no_ads)
        {        
            
            SerializationManager.SaveFile("topsecret", true);
        }

        if (product.code == PurchaseIds.codes.xmas_car
            || product.code == PurchaseIds.codes.extra
            || product.code == PurchaseIds.codes.classic_car)
        {
            NotifyCarPurchase();
        }        
    }
}
