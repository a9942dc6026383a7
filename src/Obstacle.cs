/*
 * Breakable block in a row that shows its remaining hits as text and is coloured by the band that
 * count falls in. SetValueOfItem sets the hits, picks the band colour and updates the text.
 * Activate plays a sound, may reapply the band colour, subtracts BlockBreakCount times the
 * strength and tints toward the next band. At zero hits the block shrinks away with particles and
 * leaves its row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : BaseRowItem
{
    #region BaseRowItemOverRides

    public TextMesh NumberText;
    public int HitsLeft;


    private int colorBandIndex;

    public ParticleSystem particle;

    public SpriteRenderer ObstacleSprite;
	public Color[] StartColors;
    public Color[] NumberTextColors;
    public bool positionUsedByItem;
    public int Nextcolor;
	// Use this for initialization
	public override void Start()
    {
        base.Start();
        ObstacleSprite.enabled = true;
        NumberText.gameObject.SetActive(true);
        
    }

    int divisions;

    /// <summary>
    /// Bands by hits: up to 5 uses colour 4; 6–12 uses 3; 13–30 uses 0; 31–49 uses 1; 50–70 uses 2;
    /// 71 and up uses 5. Nextcolor and divisions, set for bands above 5, drive the tint in
    /// Activate. For example, 20 hits gives colour 0, next colour 3 and divisions 25.
    /// </summary>
    public void SetColorOfObstacle()
    {
            if (HitsLeft <= 5)
            {
                colorBandIndex = 4;
            }
            else if (HitsLeft >= 6 && HitsLeft <= 12)
            {
                colorBandIndex = 3;
                Nextcolor = 4;
                divisions = 15;
            }
            else if (HitsLeft >= 13 && HitsLeft <= 30)
            {
                colorBandIndex = 0;
                Nextcolor = 3;
                divisions = 25;
            }
            else if (HitsLeft >= 31 && HitsLeft <= 49)
            {
                colorBandIndex = 1;
                Nextcolor = 0;
                divisions = 45;

            }
            else if (HitsLeft >= 50 && HitsLeft <= 70)
            {
                colorBandIndex = 2;
                Nextcolor = 1;
                divisions = 65;

            }
            else if (HitsLeft >= 71)
            {
                colorBandIndex = 5;
                Nextcolor = 2;
                divisions = 80;
            }
            ObstacleSprite.color = StartColors[colorBandIndex];
            NumberText.color = NumberTextColors[colorBandIndex];
    }

    public void DecrementHits(int Strength)
    {
        if (HitsLeft > 0)
        {
            // Damage is BlockBreakCount × Strength, so a BlockBreakCount of 0 leaves the block
            // unharmed. The hit count is floored at 0.
            int DecrementValue = GameManager.Instance.BlockBreakCount * Strength;

            HitsLeft -= DecrementValue;

            if (HitsLeft < 0)
            {
                HitsLeft = 0;
            }
        }
        // The text refreshes only for counts of 1 or more, so at zero it keeps its last number
        // while the block shrinks away.
        SetHitsLeftText();

        if (HitsLeft <= 0)
        {
            StartCoroutine(DestroyAnim());
        }
    }

    IEnumerator DestroyAnim()
    {
        EnableParticleSystem();
        // Shrinks toward zero at 15 units per second each frame, then waits one more frame before
        // leaving the row.
        while (transform.localScale.x != 0f)
        {

            transform.localScale = Vector3.MoveTowards(transform.localScale,
                                             Vector3.zero,
            15 * Time.deltaTime);
            yield return null;
        }
        yield return null;
        Deactivate();
    }

    public void EnableParticleSystem()
    {
        ObstacleSprite.gameObject.SetActive(false);
        ObstacleSprite.color = particle.main.startColor.color;
        particle.gameObject.SetActive(true);
    }



    public override void Activate(int Strength)
    {
        AudioManager.Instance.ExplodeSource.Play();
        // Band colours are reapplied only when the current count is 9 or more and appears in
        // GameManager.scoreSets.
        if (HitsLeft >= 9)
        {
            for (int i = 0; i < Singleton<GameManager>.Instance.scoreSets.Length; i++)
            {
                if (Singleton<GameManager>.Instance.scoreSets[i] == HitsLeft)
                {
                    SetColorOfObstacle();
                }
            }
        }
        
        DecrementHits(Strength);
        // changeValue grows as the hits drop below the band's divisions. With 20 hits left and
        // divisions 25 it is 5, so each hit lerps the colour 5 × deltaTime of the way toward
        // StartColors[Nextcolor]. When the hits exceed divisions, the negative value is clamped by
        // Lerp to no change.
        changeValue = divisions - HitsLeft;
        ObstacleSprite.color = Color.Lerp(ObstacleSprite.color, StartColors[Nextcolor], changeValue * Time.deltaTime);
    }

    public void SetHitsLeftText()
    {
        if (NumberText != null && HitsLeft >= 1)
        {
            NumberText.text = HitsLeft + "";
        }
    }

    float changeValue;
    public override int GetValueOfItem()
    {
        return HitsLeft;
    }

    public override void SetValueOfItem(int Value)
    {
        base.SetValueOfItem(Value);
        // Sets the hits directly, then recolours and refreshes the text so a new or restored block
        // shows the right band.
        HitsLeft = Value;
        SetColorOfObstacle();
        SetHitsLeftText();
    }

    #endregion
}
