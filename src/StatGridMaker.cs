/*
 * Builds NGUI stat rows for item panels: each stat becomes its own horizontal UIGrid holding an
 * icon group and either a plain label or a two-column table of value plus coloured difference, all
 * added under a caller-supplied parent grid. Three entry points decide which stats appear: plain
 * values with optional zero stats and an icon cap, "???" placeholders that reveal only which stats
 * an item has, and a side-by-side comparison against a second item. Cooldown multipliers are shown
 * as reduction percentages (1 minus the multiplier) and get a translucent clock overlay on their
 * icon. The builders share _newlyMadeSpriteParentGO: each icon creation records its scaled sprite
 * parent, and the clock step reads it right after, so a clock must be added before the next icon
 * is made. Child objects carry numeric name prefixes so sorted grids and tables lay them out in a
 * fixed order, and every created object goes on layer 10.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StatGridMaker : MonoBehaviour
{
    /// <summary>
    /// Supplies the atlas, font, icon and font scales, sprite names and popup text used by every
    /// builder below; each Make method dereferences it, so it must be assigned before any grid is
    /// built.
    /// </summary>
    protected IconController _iconController;
    /// <summary>
    /// Holds the scaled sprite parent of the most recent icon made by MakeIconSpriteForStatsGrid;
    /// AddClockIconToSpriteParent reads it, so it is only meaningful immediately after a
    /// MakeStatGrid or MakeItemStatGrid call in the same pass.
    /// </summary>
    private GameObject _newlyMadeSpriteParentGO;
    /// <summary>
    /// Serialized so the inspector can override the default depth of 14; being protected, derived
    /// components can read it when choosing the depth they pass to the builders.
    /// </summary>
    [SerializeField]
    protected int _statsIconsLabelsDepth = 14;

    /// <summary>
    /// Casts to float so integer stats follow the same sign and colour rules, e.g. 3 becomes "+3"
    /// in green and 0 becomes "+0" in white.
    /// </summary>
    protected void ColorAndPrefixUILabelCompared(UILabel uiLabel, int i)
    {
        ColorAndPrefixUILabelCompared (uiLabel, (float)i);
    }

    /// <summary>
    /// Rewrites both text and colour of the label from the value's sign: positive gets "+" and
    /// green, zero gets "+" and stays white, negative gets red with the minus sign that formatting
    /// already supplies.
    /// </summary>
    protected void ColorAndPrefixUILabelCompared(UILabel uiLabel, float f)
    {

        string prefixStr;
        Color newColor = Color.white;
        // Zero falls into this branch, so it shows "+0" rather than a bare "0", but the nested
        // check leaves its colour white.
        if ( f >= 0 )
        {
            prefixStr = "+";
            if ( f > 0 )
            {
                newColor = Color.green;
            }
        }
        else
        {
            // No prefix is added for negatives because ToString already emits the minus sign;
            // adding one here would show it twice.
            prefixStr = string.Empty;
            newColor = Color.red;
        }
        // "0.##" keeps at most two decimals and drops trailing zeros, so 2.5 shows "+2.5", 4 shows
        // "+4" and -1.234 shows "-1.23".
        uiLabel.text = prefixStr + f.ToString ("0.##");
        uiLabel.color = newColor;
    }
    
    /// <summary>
    /// Scales a fraction to percent before the shared sign and colour rules, then appends "%": 0.25
    /// becomes "+25%" in green and -0.1 becomes "-10%" in red.
    /// </summary>
    protected void ColorAndPrefixUILabelComparedPercent(UILabel uiLabel, float f)
    {
        this.ColorAndPrefixUILabelCompared (uiLabel, (f * 100.0f));
        uiLabel.text += "%";
    }


    /// <summary>
    /// Builds one icon-plus-label row: a fresh grid under parentTrans, the icon group, then the
    /// label, and finally lays them out. The icon group is named "010SpriteGroupParent" and callers
    /// pass label names starting with "020", so the sorted grid places the icon to the left of its
    /// label.
    /// </summary>
    protected void MakeStatGrid(Transform parentTrans, string statGridName, string spriteNameForGO, string labelName, string labelText, string spriteNameForAtlas, int depth)
    {
        UIGrid statsGrid = null;
        statsGrid = MakeGridForStats (parentTrans, statGridName);
        MakeIconSpriteForStatsGrid (statsGrid.transform, spriteNameForAtlas, spriteNameForGO, depth);
        MakeLabelForStatsGrid (statsGrid.transform, labelText, labelName, depth);
        // Children added to an NGUI grid keep their default positions until Reposition runs, so
        // this call must come after both children exist.
        statsGrid.Reposition ();
    }

    /// <summary>
    /// Creates the value label and a coloured difference label side by side inside a two-column
    /// table, and returns the difference label so callers can replace its text while keeping the
    /// colour set from comparedFloat.
    /// </summary>
    protected UILabel MakeLabelAndComparedForStatsGrid(Transform parentTrans, string labelText, string labelName, float comparedFloat, string comparedLabelName, int depth)
    {
        // The extra parent lets the table be offset inside its grid cell without changing the cell
        // position the outer grid assigns.
        GameObject statLabelAndComparedParentGO = new GameObject("Table Parent");
        statLabelAndComparedParentGO.layer = 10;
        statLabelAndComparedParentGO.transform.parent = parentTrans;
        statLabelAndComparedParentGO.transform.localScale = Vector3.one;

        GameObject statLabelAndComparedGO = new GameObject("StatAndComparedLabelTable");
        statLabelAndComparedGO.layer = 10;
        statLabelAndComparedGO.transform.parent = statLabelAndComparedParentGO.transform;
        statLabelAndComparedGO.transform.localScale = Vector3.one;
        // Fixed nudge of the table relative to its parent so the two labels line up beside the
        // icon in the same row.
        statLabelAndComparedGO.transform.localPosition = new Vector3(-7f, 10f, 0f);
        UITable statLabelAndComparedTable = statLabelAndComparedGO.AddComponent<UITable>();
        // Sorting by name orders the pair by the names callers pass, e.g. "020LabelDamage" before
        // "030LabelDamageCompared", so the value always precedes its difference.
        statLabelAndComparedTable.sorted = true;
        statLabelAndComparedTable.padding = new Vector2(5f, 0f);
        statLabelAndComparedTable.direction = UITable.Direction.Down;
        // Two columns put both labels on one row; a third label added here would wrap to a new row
        // below because of the Down direction.
        statLabelAndComparedTable.columns = 2;

        MakeLabelForStatsGrid (statLabelAndComparedTable.transform, labelText, labelName, depth);
        // The "0"-formatted text set here is replaced on the next line, where the label gets the
        // "0.##" form with a sign and its colour.
        UILabel comparedLabel = MakeLabelForStatsGrid (statLabelAndComparedTable.transform, comparedFloat.ToString("0"), comparedLabelName, depth);
        ColorAndPrefixUILabelCompared (comparedLabel, comparedFloat);

        // Lays out the two labels now; the outer grid's own Reposition only positions this table's
        // parent, not the labels inside it.
        statLabelAndComparedTable.Reposition ();

        return comparedLabel;
    }

    /// <summary>
    /// Builds a three-level hierarchy: an unscaled group, a child scaled by CommonIconParentSize,
    /// and the sprite itself, plus a hover button attached to the unscaled group.
    /// </summary>
    protected void MakeIconSpriteForStatsGrid(Transform parentTrans, string spriteNameForAtlas, string spriteNameForGO, int depth)
    {
        GameObject iconSpriteParentSpinner = new GameObject("010SpriteGroupParent");
        iconSpriteParentSpinner.layer = 10;
        iconSpriteParentSpinner.transform.parent = parentTrans;
        iconSpriteParentSpinner.transform.localScale = Vector3.one;
        // Assigning transform.parent keeps the world position, so the derived local position may
        // carry a stray depth; only z is reset, and the grid's Reposition sets x and y later.
        Vector3 tempVect = iconSpriteParentSpinner.transform.localPosition;
        tempVect.z = 0f;
        iconSpriteParentSpinner.transform.localPosition = tempVect;

        GameObject iconSpriteParent = new GameObject("010SpriteParent");
        iconSpriteParent.layer = 10;
        iconSpriteParent.transform.parent = iconSpriteParentSpinner.transform;
        // This scale applies to the sprite and to any clock overlay later added beneath this
        // object, so both share one size factor.
        iconSpriteParent.transform.localScale = _iconController.CommonIconParentSize;

        GameObject iconSpriteGO = new GameObject(spriteNameForGO);
        iconSpriteGO.layer = 10;
        iconSpriteGO.transform.parent = iconSpriteParent.transform;

        UISprite iconSprite = iconSpriteGO.AddComponent<UISprite>();
        iconSprite.atlas = _iconController.SpellIconAtlas;
        iconSprite.spriteName = spriteNameForAtlas;
        // Sizes the sprite to its native pixel dimensions from the atlas before the parent scale
        // applies; depth is set afterwards so it draws in the caller's layer order.
        iconSprite.MakePixelPerfect();
        iconSprite.depth = depth;

        // The button hangs off the unscaled group, as a sibling of the scaled parent, so its
        // collider size is not multiplied by CommonIconParentSize; its popup is chosen by the
        // atlas sprite name.
        this.MakeButtonForFloatingTextForGrid (iconSpriteParentSpinner.transform, spriteNameForAtlas);

        // Recorded last so a clock overlay added next lands on this icon and not on the previous
        // one.
        _newlyMadeSpriteParentGO = iconSpriteParent;
    }

    /// <summary>
    /// Grid rows always use the non-power variant: collider sized to the common icon and popup text
    /// looked up as a stat sprite.
    /// </summary>
    private ButtonStatIcon MakeButtonForFloatingTextForGrid(Transform buttonParent, string spriteName)
    {
        return this.MakeButtonForFloatingText (buttonParent, spriteName, false);
    }

    /// <summary>
    /// Adds an invisible trigger collider carrying a ButtonStatIcon at the parent's origin;
    /// isForPower switches both the collider size and which popup lookup is used.
    /// </summary>
    private ButtonStatIcon MakeButtonForFloatingText(Transform buttonParent, string spriteName, bool isForPower)
    {
        GameObject newGO = new GameObject ("FloatingTextButton");
        newGO.layer = 10;
        newGO.transform.parent = buttonParent;
        newGO.transform.localScale = Vector3.one;
        newGO.transform.localPosition = Vector3.zero;
        BoxCollider bCollider = newGO.AddComponent<BoxCollider> ();
        // Power buttons get a fixed 50 by 50 collider, while grid buttons match the controller's
        // common icon size so the hover area covers the icon.
        if (isForPower == true) {
            bCollider.size = new Vector3 (50f, 50f, 1f);
        } else {
            bCollider.size = _iconController.CommonIconSize;
        }
        // Trigger mode keeps the collider out of physical collisions while it still receives input
        // events.
        bCollider.isTrigger = true;
        ButtonStatIcon buttonStatIcon = newGO.AddComponent<ButtonStatIcon> ();
        if (isForPower == true) {
            // Power buttons look their text up through the spell lookup; every other button uses
            // the stat sprite lookup.
            buttonStatIcon.PopupText = _iconController.GetPopupTextForSpriteNameSpell (spriteName);
        } else {
            buttonStatIcon.PopupText = _iconController.GetPopupTextForSpriteName (spriteName);
        }
        return buttonStatIcon;
    }

    /// <summary>
    /// Wraps the power variant and hands back the GameObject rather than the component, for callers
    /// that only need to place or remove it.
    /// </summary>
    protected GameObject MakeButtonForFloatingTextForPower(Transform buttonParent, string spriteName)
    {
        ButtonStatIcon buttonStatIcon = this.MakeButtonForFloatingText(buttonParent, spriteName, true);
        return buttonStatIcon.gameObject;
    }

    /// <summary>
    /// Creates an empty named grid object at the parent's origin with unit scale; callers add
    /// children and must call Reposition themselves.
    /// </summary>
    protected UIGrid MakeGridForStats(Transform parentTrans, string statGridName)
    {
        GameObject statsParentGO = new GameObject(statGridName);
        statsParentGO.layer = 10;
        statsParentGO.transform.parent = parentTrans;
        statsParentGO.transform.localScale = Vector3.one;
        statsParentGO.transform.localPosition = Vector3.zero;

        UIGrid statsGrid = statsParentGO.AddComponent<UIGrid>();
        // Sorting by child name is what makes the numeric prefixes ("010", "020", ...) decide the
        // left-to-right order of the icon and label.
        statsGrid.sorted = true;
        // Horizontal arrangement with a 21-unit cell width places the icon group in the first cell
        // and the label or label table in the next.
        statsGrid.cellWidth = 21f;
        statsGrid.arrangement = UIGrid.Arrangement.Horizontal;
        return statsGrid;
    }

    /// <summary>
    /// Creates a left-pivoted label with the controller's font at the given depth and returns it so
    /// callers can recolour or retext it.
    /// </summary>
    protected UILabel MakeLabelForStatsGrid(Transform parent, string labelText, string labelName, int depth)
    {
        GameObject textLabelGO = new GameObject(labelName);
        textLabelGO.layer = 10;
        textLabelGO.transform.parent = parent;
        // The label is sized through its transform scale, using the controller's small font scale,
        // so every stat label shares one text size.
        textLabelGO.transform.localScale = _iconController.CommonFontSizeSmall;

        UILabel textLabel = textLabelGO.AddComponent<UILabel>();
        textLabel.font = _iconController.Font;
        textLabel.text = labelText;
        // A left pivot anchors the text at its start, so longer values grow to the right instead
        // of spreading into the icon on the left.
        textLabel.pivot = UIWidget.Pivot.Left;
        textLabel.depth = depth;
        return textLabel;
    }

    /// <summary>
    /// Builds a comparison row and then overwrites the difference label's text, keeping the colour
    /// computed from comparedFloat; e.g. a move speed difference of 0.1 first shows "+0.1" in
    /// green, then becomes "+10%" and stays green.
    /// </summary>
    protected void MakeItemStatGrid(Transform parentTrans, string statGridName, string spriteNameForGO, string labelName, string labelText, string spriteNameForAtlas, float comparedFloat, string comparedLabelName, string comparedLabelText, int depth)
    {
        UILabel comparedLabel = MakeItemStatGrid (parentTrans, statGridName, spriteNameForGO, labelName, labelText, spriteNameForAtlas, comparedFloat, comparedLabelName, depth);
        comparedLabel.text = comparedLabelText;
    }

    /// <summary>
    /// Same row layout as MakeStatGrid, but the label slot holds the value-plus-difference table,
    /// and the difference label is returned for further edits.
    /// </summary>
    protected UILabel MakeItemStatGrid(Transform parentTrans, string statGridName, string spriteNameForGO, string labelName, string labelText, string spriteNameForAtlas, float comparedFloat, string comparedLabelName, int depth)
    {
        UIGrid statsGrid = null;
        statsGrid = MakeGridForStats (parentTrans, statGridName);
        MakeIconSpriteForStatsGrid (statsGrid.transform, spriteNameForAtlas, spriteNameForGO, depth);

        UILabel comparedLabel = MakeLabelAndComparedForStatsGrid (statsGrid.transform, labelText, labelName, comparedFloat, comparedLabelName, depth);

        statsGrid.Reposition ();
        return comparedLabel;
    }

    /// <summary>
    /// Removes every row from a stats grid, so a fresh set can be built into the same grid.
    /// </summary>
    protected void DestroyStatsGrid(UIGrid grid)
    {
        // Children are copied first because reparenting them inside the foreach would change the
        // child list being enumerated.
        List<Transform> childrenToDestroy = new List<Transform>();
        foreach (Transform child in grid.transform)
        {
            childrenToDestroy.Add(child);
        }
        for ( int i = 0; i < childrenToDestroy.Count; i++ )
        {
            // Detaching takes the row out of the grid now, since Object.Destroy only removes it at
            // the end of the frame; a rebuild and Reposition in the same frame then ignore it.
            childrenToDestroy[i].parent = null;
            // Deactivating hides the row for the rest of this frame, before the deferred destroy
            // takes effect.
            NGUITools.SetActive(childrenToDestroy[i].gameObject, false);
            UnityEngine.Object.Destroy(childrenToDestroy[i].gameObject);
        }
    }

    /// <summary>
    /// Formats each stat of the item as display text and forwards to the text-based overload with
    /// no icon cap (-1); item is dereferenced for every stat, so it must not be null here.
    /// </summary>
    protected void SetUpStatsGrid(UIGrid parentGrid, Item item, bool showZeroStats, int depth)
    {
        // Flat stats use "0" format, buff factors use signed percent, cooldown multipliers show as
        // reduction: MoveSpeedBuffFactor 0.15 gives "+15%", HookCDReductionMult 0.8 gives "20%".
        this.SetUpStatsGrid (parentGrid, 
                            item.DamageFlat.ToString("0"), 
                            item.Armor.ToString("0"), 
                            this.GetTextStringPercent(item.MoveSpeedBuffFactor), 
                            item.BonusLives.ToString("0"), 
                            item.ResPetNumBuffDebuff.ToString("0"), 
                            item.DamageReduction.ToString("0"),
                            this.GetTextStringPercent(item.ExtraPowerGainMult),
                            this.GetCDReductionMultString(item.HookCDReductionMult),
                            this.GetCDReductionMultString(item.FireWallCDReductionMult),
                            this.GetCDReductionMultString(item.CMBCDReductionMult),
                            this.GetCDReductionMultString(item.TeleportEvadeCDReductionMult),
                            this.GetCDReductionMultString(item.MirrorImageCDReductionMult),
                            this.GetCDReductionMultString(item.FrostNovaCDReductionMult),
                            this.GetCDReductionMultString(item.MeteorCDReductionMult),
                            this.GetCDReductionMultString(item.MeteorStormCDReductionMult),
                            this.GetCDReductionMultString(item.GlobalSpellCDReductionMult),
                            showZeroStats, depth, item, -1);
    }

    /// <summary>
    /// Places stat rows in a fixed order until the limit is reached; a negative limit means no cap,
    /// and a limit of 0 places nothing since no gate can pass. With a null item, the first five
    /// stats appear only when showZeroStats is set, and the rest depend on their text alone.
    /// </summary>
    protected void SetUpStatsGrid(UIGrid parentGrid, string damageText, string armorText, string moveSpeedText, string bonusLivesText, string bonusResPetsText, string damageReductionText, string powerGainText, string hookCDReductionMultText, string fireWallCDReductionMultText, string cmbCDReductionMultText, string teleportEvadeCDReductionMultText, string mirrorImageCDReductionMultText, string frostNovaCDReductionMultText, string meteorCDReductionMultText, string meteorStormCDReductionMultText, string globalSpellCDReductionMultText, bool showZeroStats, int depth, Item item, int limit)
    {
        // With no positive limit, or zero stats hidden, the count stays at -10, which never
        // exceeds limit (-1 or a positive value), so no zero damage reduction or move speed row is
        // skipped.
        int currentBonus = -10;
        if (limit > 0 && showZeroStats == true)
        {
            // The base of 5 counts damage, armor, damage reduction, move speed and bonus lives,
            // which showZeroStats always lets through.
            currentBonus = 5; //for icons that are always shown
            // Each check below mirrors the show condition of one optional row further down, adding
            // one per row that will appear, so currentBonus is the total number of rows wanted.
            if ((item != null && item.ResPetNumBuffDebuff != 0) || bonusResPetsText != "0") { currentBonus++; }
            // GetCDReductionMultString(1f) yields "0%", the same text GetTextStringPercent gives
            // for a zero multiplier, so a power gain of zero counts as absent.
            if ((item != null && item.ExtraPowerGainMult != 0f) || powerGainText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.HookCDReductionMult != 1f) || hookCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.FireWallCDReductionMult != 1f) || fireWallCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.CMBCDReductionMult != 1f) || cmbCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.TeleportEvadeCDReductionMult != 1f) || teleportEvadeCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.MirrorImageCDReductionMult != 1f) || mirrorImageCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.FrostNovaCDReductionMult != 1f) || frostNovaCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.MeteorCDReductionMult != 1f) || meteorCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.MeteorStormCDReductionMult != 1f) || meteorStormCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
            if ((item != null && item.GlobalSpellCDReductionMult != 1f) || globalSpellCDReductionMultText != this.GetCDReductionMultString(1f)) { currentBonus++; }
        }
        // Counts rows actually built; every gate below compares it with limit, so rows later in
        // the order are the first dropped when the cap is hit.
        int iconsPlaced = 0;

        // Gate pattern shared by every row: proceed when there is no cap or room is left.
        if ( limit < 0 || iconsPlaced < limit )
        {
            // Shown whenever zero stats are wanted, or when an item is present and carries the
            // stat.
            if ((showZeroStats == true) || (item != null && item.DamageFlat != 0f)) {
                MakeStatGrid (parentGrid.transform, "010DamageGrid", "SpriteDamage", "020LabelDamage", damageText, _iconController.IconDamage, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((showZeroStats == true) || (item != null && item.Armor != 0f)) {
                MakeStatGrid (parentGrid.transform, "020ArmorGrid", "SpriteArmor", "020LabelArmor", armorText, _iconController.IconArmor, depth);
                iconsPlaced++;
            }
        }

        // Damage reduction and move speed may be dropped when their text matches the empty value
        // and more rows are wanted than the limit allows.
        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((showZeroStats == true) || (item != null && item.DamageReduction != 0)) {
                // Example: limit 6 with three optional stats present gives currentBonus 8; a
                // damage reduction text of "0" is skipped and the count drops to 7, making room
                // for a later row.
                if (currentBonus > limit) {
                    // Compares against "0", the text SetUpStatsGrid(Item) produces for zero damage
                    // reduction.
                    if ( damageReductionText == (0).ToString())
                    {
                        //skip empty labels if there isn't enough room
                        currentBonus--;
                    }
                    else
                    {
                        MakeStatGrid(parentGrid.transform, "030DamageReductionGrid", "SpriteDamageReduction", "020LabelDamageReduction", damageReductionText, _iconController.IconDamageReduction, depth);
                        iconsPlaced++;
                    }
                } else
                {
                    MakeStatGrid(parentGrid.transform, "030DamageReductionGrid", "SpriteDamageReduction", "020LabelDamageReduction", damageReductionText, _iconController.IconDamageReduction, depth);
                    iconsPlaced++;
                }
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((showZeroStats == true) || (item != null && item.MoveSpeedBuffFactor != 0f)) {
                if (currentBonus > limit) {
                    // The move speed row is dropped only when its text equals this literal; any
                    // other text is placed and counted as usual.
                    if ( moveSpeedText == (200).ToString())
                    {
                        //skip empty labels if there isn't enough room
                        currentBonus--;
                    }
                    else
                    {
                        MakeStatGrid(parentGrid.transform, "040MoveSpeedGrid", "SpriteMoveSpeed", "020LabelMoveSpeed", moveSpeedText, _iconController.IconMoveSpeed, depth);
                        iconsPlaced++;
                    }
                } else
                {
                    MakeStatGrid(parentGrid.transform, "040MoveSpeedGrid", "SpriteMoveSpeed", "020LabelMoveSpeed", moveSpeedText, _iconController.IconMoveSpeed, depth);
                    iconsPlaced++;
                }
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            // Bonus lives follow the same rule as damage and armor, with no empty-label skipping.
            if ((showZeroStats == true) || (item != null && item.BonusLives != 0)) {
                MakeStatGrid (parentGrid.transform, "050BonusLivesGrid", "SpriteBonusLives", "020LabelBonusLives", bonusLivesText, _iconController.IconBonusLifeName, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            // Unlike the first five rows, showZeroStats does not force this one: it appears only
            // for a nonzero item value or a text other than "0".
            if ((item != null && item.ResPetNumBuffDebuff != 0) || bonusResPetsText != "0") {
                MakeStatGrid(parentGrid.transform, "060BonusResPetsGrid", "SpriteBonusResPets", "020LabelBonusResPets", bonusResPetsText, _iconController.IconBonusResPetNumName, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            // Power gain appears only when the item has a nonzero multiplier or its text differs
            // from "0%".
            if ((item != null && item.ExtraPowerGainMult != 0f) || powerGainText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid(parentGrid.transform, "070ExtraPowerGainMultGrid", "SpriteExtraPowerGainMult", "020LabelExtraPowerGainMult", powerGainText, _iconController.IconExtraPowerGain, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            // Cooldown rows appear when the multiplier differs from the neutral 1 or their text
            // differs from "0%".
            if ((item != null && item.HookCDReductionMult != 1f) || hookCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "080HookCDReductionMultGrid", "SpriteHookCDReductionMult", "020LabelHookCDReductionMult", hookCDReductionMultText, _iconController.IconHookCDReductionMult, depth);
                // Must follow MakeStatGrid directly, since the clock attaches to the icon parent
                // recorded by that call.
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.FireWallCDReductionMult != 1f) || fireWallCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "090FireWallCDReductionMultGrid", "SpriteFireWallCDReductionMult", "020LabelFireWallCDReductionMult", fireWallCDReductionMultText, _iconController.IconFireWallCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.CMBCDReductionMult != 1f) || cmbCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "100CollossalMagicBladeCDReductionMultGrid", "SpriteCollossalMagicBladeCDReductionMult", "020LabelCollossalMagicBladeCDReductionMult", cmbCDReductionMultText, _iconController.IconCMBCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.TeleportEvadeCDReductionMult != 1f) || teleportEvadeCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "110TeleportEvadeCDReductionMultGrid", "SpriteTeleportEvadeCDReductionMult", "020LabelTeleportEvadeCDReductionMult", teleportEvadeCDReductionMultText, _iconController.IconTeleportEvadeCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.MirrorImageCDReductionMult != 1f) || mirrorImageCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "120MirrorImageCDReductionMultGrid", "SpriteMirrorImageCDReductionMult", "020LabelMirrorImageCDReductionMult", mirrorImageCDReductionMultText, _iconController.IconMirrorImageCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.FrostNovaCDReductionMult != 1f) || frostNovaCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "130FrostNovaCDReductionMultGrid", "SpriteFrostNovaCDReductionMult", "020LabelFrostNovaCDReductionMult", frostNovaCDReductionMultText, _iconController.IconFrostNovaCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.MeteorCDReductionMult != 1f) || meteorCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "140MeteorCDReductionMultGrid", "SpriteMeteorCDReductionMult", "020LabelMeteorCDReductionMult", meteorCDReductionMultText, _iconController.IconMeteorCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.MeteorStormCDReductionMult != 1f) || meteorStormCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "150MeteorStormCDReductionMultGrid", "SpriteMeteorStormCDReductionMult", "020LabelMeteorStormCDReductionMult", meteorStormCDReductionMultText, _iconController.IconMeteorStormCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        // The global cooldown row comes last, so it is the first cooldown row dropped when the cap
        // is reached earlier.
        if ( limit < 0 || iconsPlaced < limit )
        {
            if ((item != null && item.GlobalSpellCDReductionMult != 1f) || globalSpellCDReductionMultText != this.GetCDReductionMultString(1f)) {
                MakeStatGrid (parentGrid.transform, "200GlobalSpellCDReductionMultGrid", "SpriteGlobalSpellCDReductionMult", "020LabelGlobalSpellCDReductionMult", globalSpellCDReductionMultText, _iconController.IconGlobalSpellCDReductionMult, depth);
                this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
                iconsPlaced++;
            }
        }

        // One layout pass over all new rows; rows from a previous build remain unless
        // DestroyStatsGrid ran first.
        parentGrid.Reposition ();
    }

    /// <summary>
    /// Overlays a half-transparent, 60%-filled radial clock sprite on an icon parent; spriteParent
    /// must be the object just recorded, and a null value would fail when its transform is read.
    /// </summary>
    private void AddClockIconToSpriteParent(GameObject spriteParent, int depth)
    {
        GameObject iconClockSpriteSpinner = new GameObject("SpriteClock");
        iconClockSpriteSpinner.layer = 10;
        // Parenting under the scaled icon parent makes the clock inherit CommonIconParentSize in
        // addition to its own scale.
        iconClockSpriteSpinner.transform.parent = spriteParent.transform;
        iconClockSpriteSpinner.transform.localScale = Vector3.one;

        UIFilledSprite iconClockSprite = iconClockSpriteSpinner.AddComponent<UIFilledSprite>();
        iconClockSprite.atlas = _iconController.SpellIconAtlas;
        iconClockSprite.spriteName = _iconController.IconCoolDownClock;
        // A 360-degree radial fill at 0.6 draws the clock face 60% filled.
        iconClockSprite.fillDirection = UISprite.FillDirection.Radial360;
        iconClockSprite.fillAmount = 0.6f;
        // This scale replaces the unit scale set above; the clock's final size is this value
        // multiplied by the parent's icon scale.
        iconClockSpriteSpinner.transform.localScale = new Vector3 (150f, 150f, 1f);
        Color clockColor = iconClockSprite.color;
        // Half alpha keeps the icon underneath visible through the clock.
        clockColor.a = 0.5f;
        iconClockSprite.color = clockColor;
        // One above the icon depth so the clock always draws over the icon it marks.
        iconClockSprite.depth = depth + 1;
    }

    /// <summary>
    /// Shows which stats an item has without their values: every nonzero stat, or cooldown
    /// multiplier other than 1, gets a row whose label reads "???". There is no icon cap and no
    /// zero-stat option, and item must not be null.
    /// </summary>
    protected void SetUpHiddenStatsGrid(UIGrid parentGrid, Item item, int depth)
    {
        if (item.DamageFlat != 0f) {
            MakeStatGrid (parentGrid.transform, "010DamageGrid", "SpriteDamage", "020LabelDamage", "???", _iconController.IconDamage, depth);
        }
        if (item.Armor != 0f) {
            MakeStatGrid (parentGrid.transform, "020ArmorGrid", "SpriteArmor", "020LabelArmor", "???", _iconController.IconArmor, depth);
        }
        if (item.DamageReduction != 0f) {
            MakeStatGrid (parentGrid.transform, "025ArmorGrid", "SpriteDamageReduction", "020LabelDamageReduction", "???", _iconController.IconDamageReduction, depth);
        }
        if (item.MoveSpeedBuffFactor != 0f) {
            MakeStatGrid (parentGrid.transform, "030MoveSpeedGrid", "SpriteMoveSpeed", "020LabelMoveSpeed", "???", _iconController.IconMoveSpeed, depth);
        }
        if (item.BonusLives != 0) {
            MakeStatGrid (parentGrid.transform, "040BonusLivesGrid", "SpriteBonusLives", "020LabelBonusLives", "???", _iconController.IconBonusLifeName, depth);
        }
        if (item.ResPetNumBuffDebuff != 0) {
            MakeStatGrid (parentGrid.transform, "050BonusResPetsGrid", "SpriteBonusResPets", "020LabelBonusResPets", "???", _iconController.IconBonusResPetNumName, depth);
        }
        if (item.ExtraPowerGainMult != 0f) {
            MakeStatGrid (parentGrid.transform, "060ExtraPowerGainGrid", "SpriteExtraPowerGain", "020LabelExtraPowerGain", "???", _iconController.IconExtraPowerGain, depth);
        }
        // Cooldown rows also get the clock overlay, added right after their row so it lands on
        // that icon.
        if (item.HookCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "070HookCDReductionGrid", "SpriteHookCDReduction", "020LabelHookCDReduction", "???", _iconController.IconHookCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.FireWallCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "090FireWallCDReductionGrid", "SpriteFireWallCDReduction", "020LabelFireWallCDReduction", "???", _iconController.IconFireWallCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.CMBCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "100CMBCDReductionGrid", "SpriteCMBCDReduction", "020LabelCMBCDReduction", "???", _iconController.IconCMBCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.TeleportEvadeCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "110TeleportEvadeCDReductionGrid", "SpriteTeleportEvadeCDReduction", "020LabelTeleportEvadeCDReduction", "???", _iconController.IconTeleportEvadeCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.MirrorImageCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "120MirrorImageCDReductionGrid", "SpriteMirrorImageCDReduction", "020LabelMirrorImageCDReduction", "???", _iconController.IconMirrorImageCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.FrostNovaCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "130FrostNovaCDReductionGrid", "SpriteFrostNovaCDReduction", "020LabelFrostNovaCDReduction", "???", _iconController.IconFrostNovaCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.MeteorCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "140MeteorCDReductionGrid", "SpriteMeteorCDReduction", "020LabelMeteorCDReduction", "???", _iconController.IconMeteorCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.MeteorStormCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "150MeteorStormCDReductionGrid", "SpriteMeteorStormCDReduction", "020LabelMeteorStormCDReduction", "???", _iconController.IconMeteorStormCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        if (item.GlobalSpellCDReductionMult != 1f) {
            MakeStatGrid (parentGrid.transform, "200GlobalSpellCDReductionGrid", "SpriteGlobalSpellCDReduction", "020LabelGlobalSpellCDReduction", "???", _iconController.IconGlobalSpellCDReductionMult, depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
    }

    /// <summary>
    /// Builds one comparison row per stat that either item has, showing this item's value beside
    /// the difference from itemToCompareTo. A null comparison item is treated as having every stat
    /// at its neutral value, so differences equal this item's own values.
    /// </summary>
    protected void SetUpStatsGridWithComparison(UIGrid parentGrid, Item item, Item itemToCompareTo, int depth)
    {
        float itemStat;
        float comparedToItemStat;
        float statDiff;

        

        itemStat = item.DamageFlat;
        // Using 0 as the baseline for a missing item makes the difference equal the item's own
        // value.
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = itemToCompareTo.DamageFlat;
        }
        statDiff = itemStat - comparedToItemStat;
        // A row appears if this item has the stat or the other item does: damage 0 against 5 gives
        // a difference of -5, so the row shows "0" with a red "-5".
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "010DamageGrid", "SpriteDamage", "020LabelDamage", item.DamageFlat.ToString("0"), _iconController.IconDamage, statDiff, "030LabelDamageCompared", depth);
        }
        itemStat = item.Armor;
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = itemToCompareTo.Armor;
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "020ArmorGrid", "SpriteArmor", "020LabelArmor", item.Armor.ToString("0"), _iconController.IconArmor, statDiff, "030LabelArmorCompared", depth);
        }
        itemStat = item.DamageReduction;
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = itemToCompareTo.DamageReduction;
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "025DamageReductionGrid", "SpriteDamageReduction", "020LabelDamageReduction", item.DamageReduction.ToString("0"), _iconController.IconDamageReduction, statDiff, "030LabelDamageReductionCompared", depth);
        }
        itemStat = item.MoveSpeedBuffFactor;
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = itemToCompareTo.MoveSpeedBuffFactor;
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            // Percent stats use the overload that replaces the difference text, so the colour
            // comes from statDiff while the text reads as a percent, e.g. 0.15 against 0.05 shows
            // "+15%" and "+10%".
            MakeItemStatGrid (parentGrid.transform, "030MoveSpeedGrid", "SpriteMoveSpeed", "020LabelMoveSpeed", this.GetTextStringPercent(item.MoveSpeedBuffFactor), _iconController.IconMoveSpeed, statDiff, "030LabelMoveSpeedCompared", this.GetTextStringPercent(statDiff), depth);
        }
        // Integer stats are subtracted as ints and then cast, so the difference label still goes
        // through the float formatting path.
        int itemStatInt;
        int comparedToItemStatInt;
        itemStatInt = item.BonusLives;
        if (itemToCompareTo == null)
        {
            comparedToItemStatInt = 0;
        } else {
            comparedToItemStatInt = itemToCompareTo.BonusLives;
        }
        statDiff = (float) (itemStatInt - comparedToItemStatInt);
        if ( itemStatInt != 0 || statDiff != 0  )
        {
            MakeItemStatGrid (parentGrid.transform, "040BonusLivesGrid", "SpriteBonusLives", "020LabelBonusLives", item.BonusLives.ToString("0"), _iconController.IconBonusLifeName, statDiff, "030LabelBonusLivesCompared", depth);
        }
        itemStatInt = item.ResPetNumBuffDebuff;
        if (itemToCompareTo == null)
        {
            comparedToItemStatInt = 0;
        } else {
            comparedToItemStatInt = itemToCompareTo.ResPetNumBuffDebuff;
        }
        statDiff = (float) (itemStatInt - comparedToItemStatInt);
        if ( itemStatInt != 0 || statDiff != 0  )
        {
            MakeItemStatGrid (parentGrid.transform, "050BonusResPetsGrid", "SpriteBonusResPets", "020LabelBonusResPets", item.ResPetNumBuffDebuff.ToString("0"), _iconController.IconBonusResPetNumName, statDiff, "030LabelBonusResPetsCompared", depth);
        }
        itemStat = item.ExtraPowerGainMult;
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = itemToCompareTo.ExtraPowerGainMult;
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "060ExtraPowerGainMultGrid", "SpriteExtraPowerGainMult", "020LabelExtraPowerGainMult", this.GetTextStringPercent(item.ExtraPowerGainMult), _iconController.IconExtraPowerGain, statDiff, "030LabelExtraPowerGainMultCompared", this.GetTextStringPercent(statDiff), depth);
        }

        // Cooldown multipliers become reductions (1 minus multiplier) so that 0 means no effect
        // and larger is better: 0.8 against 0.9 gives 0.2 - 0.1 = 0.1, a green "+10%".
        itemStat = 1f - item.HookCDReductionMult;
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            // With no comparison item, the baseline 0 already equals the reduction of a neutral
            // multiplier of 1.
            comparedToItemStat = 1f - itemToCompareTo.HookCDReductionMult;
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            // The value label uses the reduction form ("20%" for 0.8), while the difference label
            // shows the reduction change as a signed percent.
            MakeItemStatGrid (parentGrid.transform, "070HookCDReductionGrid", "SpriteHookCDReduction", "020LabelHookCDReductionGrid", this.GetCDReductionMultString(item.HookCDReductionMult), _iconController.IconHookCDReductionMult, statDiff, "030LabelHookCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            // Added right after the row, before any other icon is made, so the clock lands on this
            // cooldown icon.
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        itemStat = (1f - item.FireWallCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.FireWallCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "080FireWallCDReductionGrid", "SpriteFireWallCDReduction", "020LabelFireWallCDReductionGrid", this.GetCDReductionMultString(item.FireWallCDReductionMult), _iconController.IconFireWallCDReductionMult, statDiff, "030LabelFireWallCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        itemStat = (1f - item.CMBCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.CMBCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "090CMBCDReductionGrid", "SpriteCMBCDReduction", "020LabelCMBCDReductionGrid", this.GetCDReductionMultString(item.CMBCDReductionMult), _iconController.IconCMBCDReductionMult, statDiff, "030LabelCMBCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        itemStat = (1f - item.TeleportEvadeCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.TeleportEvadeCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "100TeleportEvadeCDReductionGrid", "SpriteTeleportEvadeCDReduction", "020LabelTeleportEvadeCDReductionGrid", this.GetCDReductionMultString(item.TeleportEvadeCDReductionMult), _iconController.IconTeleportEvadeCDReductionMult, statDiff, "030LabelTeleportEvadeCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        itemStat = (1f - item.MirrorImageCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.MirrorImageCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "110MirrorImageCDReductionGrid", "SpriteMirrorImageCDReduction", "020LabelMirrorImageCDReductionGrid", this.GetCDReductionMultString(item.MirrorImageCDReductionMult), _iconController.IconMirrorImageCDReductionMult, statDiff, "030LabelMirrorImageCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        itemStat = (1f - item.FrostNovaCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.FrostNovaCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "120FrostNovaCDReductionGrid", "SpriteFrostNovaCDReduction", "020LabelFrostNovaCDReductionGrid", this.GetCDReductionMultString(item.FrostNovaCDReductionMult), _iconController.IconFrostNovaCDReductionMult, statDiff, "030LabelFrostNovaCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        itemStat = (1f - item.MeteorCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.MeteorCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "130MeteorCDReductionGrid", "SpriteMeteorCDReduction", "020LabelMeteorCDReductionGrid", this.GetCDReductionMultString(item.MeteorCDReductionMult), _iconController.IconMeteorCDReductionMult, statDiff, "030LabelMeteorCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        itemStat = (1f - item.MeteorStormCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.MeteorStormCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "140MeteorStormCDReductionGrid", "SpriteMeteorStormCDReduction", "020LabelMeteorStormCDReductionGrid", this.GetCDReductionMultString(item.MeteorStormCDReductionMult), _iconController.IconMeteorStormCDReductionMult, statDiff, "030LabelMeteorStormCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        // Same reduction conversion and clock handling as the other cooldown rows.
        itemStat = (1f - item.GlobalSpellCDReductionMult);
        if (itemToCompareTo == null)
        {
            comparedToItemStat = 0f;
        } else {
            comparedToItemStat = (1f - itemToCompareTo.GlobalSpellCDReductionMult);
        }
        statDiff = itemStat - comparedToItemStat;
        if ( itemStat != 0f || statDiff != 0f  )
        {
            MakeItemStatGrid (parentGrid.transform, "200GlobalSpellCDReductionGrid", "SpriteGlobalSpellCDReduction", "020LabelGlobalSpellCDReductionGrid", this.GetCDReductionMultString(item.GlobalSpellCDReductionMult), _iconController.IconGlobalSpellCDReductionMult, statDiff, "030LabelGlobalSpellCDReductionCompared", this.GetTextStringPercent(statDiff), depth);
            this.AddClockIconToSpriteParent (_newlyMadeSpriteParentGO, depth);
        }
        // Lays out all comparison rows added to the parent grid in one pass.
        parentGrid.Reposition ();
    }

    /// <summary>
    /// Formats a fraction as a whole-number percent: 0.153 gives "+15%", -0.15 gives "-15%" and 0
    /// gives "0%" with no sign.
    /// </summary>
    protected string GetTextStringPercent(float percentFloat)
    {
        string textString = string.Empty;
        // Only positives get an explicit "+"; negatives take their minus sign from ToString, and
        // zero stays unsigned.
        if (percentFloat > 0f) {
            textString += "+";
        }
        // The "0" format rounds to a whole percent, so fractional percents are not shown.
        textString += (percentFloat * 100f).ToString("0");
        textString += "%";
        return textString;
    }

    /// <summary>
    /// Turns a cooldown multiplier into the reduction it gives, as a percent: 0.75 gives "25%", 1
    /// gives "0%" and 1.2 gives "-20%".
    /// </summary>
    protected string GetCDReductionMultString(float cdReductionMult)
    {
        // The parameter is reused to hold the reduction percent; callers' values are unaffected
        // because floats are passed by value.
        cdReductionMult = (1f - cdReductionMult) * 100;
        return cdReductionMult.ToString ("0") + "%";
    }
}
