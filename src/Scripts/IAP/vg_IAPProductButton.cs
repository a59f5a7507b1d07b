/*
 * Binds a clickable UI element to one product of the IAP manager by its index in the list. Awake
 * fills in the name and price texts and subscribes to the manager's purchase and failure events. A
 * click starts the purchase and sets a pending flag that blocks further clicks until an answer
 * arrives. When the manager reports a result for this button's product, the button raises its own
 * events and calls a virtual hook that subclasses override to grant rewards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace WelbeVel.IAP
{
    public class vg_IAPProductButton : MonoBehaviour , IPointerClickHandler
    {
        public int IAPProductIndex;
        [Space]
        public Text readableNameText;
        public Text priceText;

        public vg_IAPManagers.IAPProduct IAPProduct
        {
            get
            {
                if(vg_IAPManagers.instance == null) { return null; }
                // An index past the end of the list yields null instead of throwing, so an
                // unconfigured button stays inert.
                if(vg_IAPManagers.instance.products.Count <= IAPProductIndex) { return null; }
                return vg_IAPManagers.instance.products[IAPProductIndex];
            }
        }
        [Space]
        public OnProductPurchaseEvent onPurchase = new OnProductPurchaseEvent();
        public OnFailPurchaseProductEvent onFailPurchase = new OnFailPurchaseProductEvent();

        protected virtual void Awake()
        {
            var managers = vg_IAPManagers.instance;

            // Without a manager or a resolvable product, no listeners are attached and the texts
            // keep their scene values.
            if (managers == null || IAPProduct == null) { return; }

            managers.onPurchase.AddListener(OnProductPurchase);
            managers.onFailPurchase.AddListener(OnFailPurchaseProduct);
            // An unrecognized purchase clears the pending flag on every button, since it cannot be
            // matched to any one of them.
            managers.onUnrecognizedPurchase.AddListener(//using just to disable click
            (string errorMessage, string productID) =>{
                onClick = false;
            });
            if (readableNameText != null)
            {
                readableNameText.text = IAPProduct.readableName;
            }
            if (priceText != null)
            {
                priceText.text = IAPProduct.price.ToString();
            }
        }
        protected virtual void OnDestroy()
        {
            if (vg_IAPManagers.instance == null) { return; }
            vg_IAPManagers.instance.onPurchase.RemoveListener(OnProductPurchase);
            vg_IAPManagers.instance.onFailPurchase.RemoveListener(OnFailPurchaseProduct);
        }
        /// <summary>
        /// True between a click and its purchase result, which blocks repeated clicks in the
        /// meantime.
        /// </summary>
        bool onClick;
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IAPProduct == null) { return; }
            if (onClick) { return; }
            onClick = true;
            vg_IAPManagers.instance.BuyProduct(IAPProduct);
        }
        protected void OnProductPurchase(vg_IAPManagers.IAPProduct product)
        {
            // Reference comparison: the manager passes the IAPProduct instance from its own list,
            // so only buttons bound to that entry react.
            if (IAPProduct == product)
            {
                // onPurchase fires only when this button started the purchase, but ProductPurchase
                // below runs for any purchase of the product, such as a restored one.
                if (onPurchase != null && onClick)
                {
                    onPurchase.Invoke(product);
                }
                ProductPurchase(product);
                onClick = false;
            }
        }
        protected void OnFailPurchaseProduct(string errorMessage, vg_IAPManagers.IAPProduct product)
        {
            // Failures are handled only by the button that was clicked.
            if (IAPProduct == product && onClick)
            {
                if (onFailPurchase != null)
                {
                    onFailPurchase.Invoke(errorMessage, product);
                }
                FailPurchaseProduct(errorMessage, product);
                onClick = false;
            }
        }
        protected virtual void ProductPurchase(vg_IAPManagers.IAPProduct product){

        }
        protected virtual void FailPurchaseProduct(string errorMessage, vg_IAPManagers.IAPProduct product){

        }
    }
}
