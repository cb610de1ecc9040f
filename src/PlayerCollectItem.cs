using UnityEngine;
using static GameStatistic;

/// <summary>
/// The player's pickups, on the aircraft's hurt box: an item that touches it goes back to the item
/// pool and counts its value into the run (GameStatistic; the play state raises the counter's
/// change event on its next frame): coins into money, bronze and silver, gems, rings, and the
/// combat event's energy (Holi). A power-up opens the power-up gun for a while instead.
/// </summary>
public class PlayerCollectItem : MonoBehaviour
{
    public PlayerShotManager playerShotManager;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        ItemInGame item = collision.GetComponent<ItemInGame>();
        if (item == null)
        {
            return;
        }
        switch (item.kind)
        {
            case ItemKind.Money:
                GameStatistic.Instance.money += item.value;
                break;
            case ItemKind.Bronze:
                GameStatistic.Instance.bronze += item.value;
                break;
            case ItemKind.Silver:
                GameStatistic.Instance.silver += item.value;
                break;
            case ItemKind.Gems:
                GameStatistic.Instance.gem += item.value;
                break;
            case ItemKind.Ring:
                GameStatistic.Instance.ring += item.value;
                break;
            case ItemKind.Holi:
                GameStatistic.Instance.combatEnergy += item.value;
                break;
            case ItemKind.Powerup:
                playerShotManager.GetPowerUp();
                break;
        }
        item.Despawn();
    }
}
