/*
 * Row item shown at 0.6 scale that, when hit, adds one coin, plays the coin sound and leaves its
 * row.
 */
using UnityEngine;

public class CoinPowerup : BaseRowItem
{
    public override void Start()
    {
        base.Start();
        transform.localScale = Vector3.one * 0.6f;
    }

    public override void Activate(int Strength)
    {
        ShopManager.Instance.ModifyCoinsByAmount(1);
        AudioManager.Instance.CoinCollection.Play();
        Deactivate();
    }

}
