using UnityEngine;

/// <summary>
/// Shows Cosmo holding the next hat, or having just dropped it.
/// </summary>
public class CosmoManager : MonoBehaviour
{
    [SerializeField]
    GameObject _cosmoHolding;
    [SerializeField]
    GameObject _cosmoDropped;

    public void SwitchCosmo(bool hasDropped)
    {
        _cosmoHolding.SetActive(!hasDropped);
        _cosmoDropped.SetActive(hasDropped);
    }
}
