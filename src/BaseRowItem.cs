/*
 * Base for Row items: Start caches the parent Row that Deactivate later notifies. Activate and the
 * value hooks default to doing nothing and to 0.
 */
using UnityEngine;

public class BaseRowItem : MonoBehaviour 
{
    protected Row Parent;

    public virtual void Start()
    {
        Parent = GetComponentInParent<Row>();
    }

    public virtual void Activate(int Strength)
    {

    }

    public virtual void Deactivate()
    {
        Parent.RowItemDeactivated(this.gameObject);
    }

    public virtual int GetValueOfItem()
    {
        return 0;
    }

    public virtual void SetValueOfItem(int Value)
    {

    }
}
