using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the rows of blocks and pickups, lowers them a line after each volley, ends the round when
/// a block reaches the balls, and saves and restores the rows with the round.
/// </summary>
public class RowLogicHandler : Singleton<RowLogicHandler>
{
    public Row RowPrefab;

    /// <summary>
    /// Indexed by the type saved for a slot: 0 a block, 1 a ball-plus pickup, 2 a coin.
    /// </summary>
    public BaseRowItem[] RowItemPrefabs;

    public int NumberOfSlots = 7;
    public float SlotWidth = 1.8f;

    /// <summary>
    /// The Y of each line, from the top; the last line is just above the balls.
    /// </summary>
    public float[] LinePositions;

    /// <summary>
    /// The chance that a new row also holds a coin.
    /// </summary>
    public float CoinChance = 0.3f;

    public bool takeScreenshot;

    /// <summary>
    /// Every item in play, under the transform its collider is on.
    /// </summary>
    public Dictionary<Transform, BaseRowItem> cachedBaseRowItems = new Dictionary<Transform, BaseRowItem>();

    private List<Row> rows = new List<Row>();
    private List<Game.Test> savedRows = new List<Game.Test>();

    /// <summary>
    /// Every row moves down a line, and one that reaches the last line is removed: if a block is
    /// still in it, the round is over. A new row goes on the top line, the round is saved unless it
    /// just ended, and the next volley may be aimed.
    /// </summary>
    public void InstantiateAndLowerRowPrefabs()
    {
        bool roundEnded = false;
        foreach (Row row in rows.ToArray())
        {
            row.State.currentYPositionNumber++;
            row.transform.localPosition = Vector3.up * LinePositions[row.State.currentYPositionNumber];
            if (row.State.currentYPositionNumber == LinePositions.Length - 1)
            {
                if (row.HasObstacle())
                {
                    roundEnded = true;
                    GameManager.Instance.GameOver();
                }
                RemoveRow(row);
            }
        }

        Game.Test state = new Game.Test
        {
            ObstaclesTypeOfObject = new int[NumberOfSlots],
            ObstaclesObject = new int[NumberOfSlots],
            IsObstacleActive = new int[NumberOfSlots],
            ValueOfObstacle = new int[NumberOfSlots]
        };
        // Slots in random order: the first ones get blocks, the next the ball-plus pickup and, at
        // times, the one after that a coin.
        List<int> slots = new List<int>();
        for (int i = 0; i < NumberOfSlots; i++)
        {
            slots.Insert(Random.Range(0, slots.Count + 1), i);
        }
        int blocks = Random.Range(1, NumberOfSlots - 1);
        for (int i = 0; i <= blocks + 1; i++)
        {
            int type = i < blocks ? 0 : i == blocks ? 1 : 2;
            if (type < 2 || Random.value < CoinChance)
            {
                state.ObstaclesTypeOfObject[slots[i]] = type;
                state.ObstaclesObject[slots[i]] = 1;
                state.IsObstacleActive[slots[i]] = 1;
                state.ValueOfObstacle[slots[i]] = GameManager.Instance.CurrentScore;
            }
        }
        BuildRow(state);

        if (!roundEnded)
        {
            GameManager.Instance.SaveStateOfGamePlay();
        }
        BallsLogicHandler.Instance.AllowBallLogic();
    }

    private void BuildRow(Game.Test state)
    {
        Row row = Instantiate(RowPrefab, transform);
        row.transform.localPosition = Vector3.up * LinePositions[state.currentYPositionNumber];
        row.State = state;
        row.Items = new BaseRowItem[NumberOfSlots];
        for (int slot = 0; slot < NumberOfSlots; slot++)
        {
            if (state.ObstaclesObject[slot] == 1 && state.IsObstacleActive[slot] == 1)
            {
                BaseRowItem item = Instantiate(RowItemPrefabs[state.ObstaclesTypeOfObject[slot]], row.transform);
                item.transform.localPosition = new Vector3((slot - (NumberOfSlots - 1) / 2f) * SlotWidth, 0, 0);
                item.SetValueOfItem(state.ValueOfObstacle[slot]);
                row.Items[slot] = item;
                cachedBaseRowItems[item.transform] = item;
            }
        }
        rows.Add(row);
    }

    private void RemoveRow(Row row)
    {
        foreach (BaseRowItem item in row.Items)
        {
            if (item)
            {
                cachedBaseRowItems.Remove(item.transform);
            }
        }
        rows.Remove(row);
        Destroy(row.gameObject);
    }

    public void SaveStateOfGamePlayRows()
    {
        PlayerPrefs.SetInt("SavedNumberOfRows", rows.Count);
        for (int i = 0; i < rows.Count; i++)
        {
            PlayerPrefs.SetString("SavedRow" + i, JsonUtility.ToJson(rows[i].GetState()));
        }
    }

    public void RetrieveStateOfGamePlayRows()
    {
        savedRows.Clear();
        int numberOfRows = PlayerPrefs.GetInt("SavedNumberOfRows");
        for (int i = 0; i < numberOfRows; i++)
        {
            savedRows.Add(JsonUtility.FromJson<Game.Test>(PlayerPrefs.GetString("SavedRow" + i)));
        }
    }

    /// <summary>
    /// Builds again the rows that RetrieveStateOfGamePlayRows read, with their items and values.
    /// </summary>
    public void SetupRows()
    {
        foreach (Game.Test state in savedRows)
        {
            BuildRow(state);
        }
    }

    public void ResetRowLogicHandler()
    {
        foreach (Row row in rows)
        {
            Destroy(row.gameObject);
        }
        rows.Clear();
        cachedBaseRowItems.Clear();
    }
}
