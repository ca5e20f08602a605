/*
 * Shows or hides objects depending on Status_Admob_Purchase, with IsInverseShow reversing the
 * choice. Instances register in Start and are updated together through the static SetActive.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoAdsItems : MonoBehaviour
{
    [SerializeField] private bool IsInverseShow;
    private static readonly List<NoAdsItems> Instances = new List<NoAdsItems>();

    private void Start()
    {
        // Registration happens in Start, so objects that never started are not reached by
        // SetActive; deactivation does not unregister, only destruction does.
        if (!Instances.Contains(this))
            Instances.Add(this);

        gameObject.SetActive(IsInverseShow
            ? !Unity_PurchaiseIAP.Instance.Status_Admob_Purchase
            : Unity_PurchaiseIAP.Instance.Status_Admob_Purchase);
    }

    private void OnDestroy()
    {
        if (Instances.Contains(this))
            Instances.Remove(this);
    }

    public static void SetActive(bool isActive)
    {
        // Example: an inverse item receiving SetActive(true) is hidden, while a normal item is
        // shown.
        foreach (var item in Instances)
            item.gameObject.SetActive(item.IsInverseShow ? !isActive : isActive);
    }
}
