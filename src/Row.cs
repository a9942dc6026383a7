using UnityEngine;

/// <summary>
/// One line of blocks and pickups. Its items are its children, one slot each; State is what the
/// round saves of it.
/// </summary>
public class Row : MonoBehaviour
{
    public Game.Test State;
    public BaseRowItem[] Items;

    /// <summary>
    /// Takes a destroyed block or a collected pickup out of play. A second call for the same item
    /// finds it already gone and changes nothing.
    /// </summary>
    public void RowItemDeactivated(GameObject item)
    {
        for (int i = 0; i < Items.Length; i++)
        {
            if (Items[i] && Items[i].gameObject == item)
            {
                Items[i] = null;
            }
        }
        RowLogicHandler.Instance.cachedBaseRowItems.Remove(item.transform);
        Destroy(item);
    }

    public bool HasObstacle()
    {
        foreach (BaseRowItem item in Items)
        {
            if (InPlay(item) && item is Obstacle)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Brings the saved values up to date: an item taken out of play is saved as inactive.
    /// </summary>
    public Game.Test GetState()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            State.IsObstacleActive[i] = InPlay(Items[i]) ? 1 : 0;
            State.ValueOfObstacle[i] = InPlay(Items[i]) ? Items[i].GetValueOfItem() : 0;
        }
        return State;
    }

    /// <summary>
    /// A block at 0 is on its way out while it shrinks, before it calls RowItemDeactivated.
    /// </summary>
    private bool InPlay(BaseRowItem item)
    {
        return item && !(item is Obstacle && item.GetValueOfItem() <= 0);
    }
}
