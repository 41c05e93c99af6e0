/*
 * Lets a chest or barrel burst when it is damaged, killed, called directly, or touched by a hero
 * that can pick up both gold and items. Every path starts the same BurstCR coroutine, and a flag
 * lets only the first run act. The burst disables the collider, plays the matching effect and
 * builds a list of walkable drop positions from the pathfinding grid. It then drops gold heaps and
 * then items with a delay between each drop, and destroys the object. PositionToDropItem hands out
 * those positions in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class Chest : MonoBehaviour, ICanDropItemsAndGold, IDie, ITakeDamage
{
    [SerializeField] 
    private ChestOrBarrel _chestOrBarrel;
    /// <summary>
    /// Set on the first BurstCR run. Later runs return at once, so overlapping hits, deaths and
    /// trigger entries cannot drop loot twice.
    /// </summary>
    private bool _alreadyBurst; 
    [SerializeField] 
    private float _delayBetweenDrops = 0.1f;
    
    [SerializeField] private int _numItemsToDrop;
    [SerializeField] private int _numGoldHeapsToDrop;
    [SerializeField] private int _powerLevel;
    [SerializeField] 
    private Item _bonusSpecificItemDrop;
    private ItemHandler _itemHandler;
    [SerializeField] 
    private DropPool[] _bonusDrops;
    private Vector3[] _viableItemDropPositionArr;
    private EffectsController _effectsController;
    
    
    public int PowerLevel
    {
        get
        {
            return _powerLevel;
        }
    }
    
    
    /// <summary>
    /// Starts at -1 so the first increment in GetViableDropPosition yields index 0.
    /// </summary>
    private int _dropNumber = -1;
    /// <summary>
    /// Each read advances the drop index, so reading it has a side effect. It also needs
    /// EstablishViableDropPositions to have filled the array first.
    /// </summary>
    public Vector3 PositionToDropItem
    {
        get
        {
            return GetViableDropPosition();
        }
    }
    
    
    public ItemHandler ItemHandler
    {
        set
        {
            _itemHandler = value;
        }
    }
    
    
    public void SetDropRateGold(float dropRateGold)
    {
        
    }
    
    public void SetDropRateItems(float dropRateItem)
    {

    }
    
    public void TakeDamage(ICanGainLosePower iCanGainLosePower, float damage, DamageType damageType, ICanGetAScore iCanGetAScore, Vector3 damageOrigin)
    {
        StartCoroutine(BurstCR());
    }
    
    public void Die(ICanGainLosePower iCanGainLosePower)
    {
        StartCoroutine(BurstCR());
    }
    
    public void Burst()
    {
        StartCoroutine(BurstCR());
    }
    
    
    private void OnTriggerEnter(Collider col)
    {
        HeroControl heroControl = col.gameObject.GetComponent<HeroControl>();
        if(heroControl == null)
        {
            return;
        }
       
        ICanPickupGold iCanPickupGold = heroControl as ICanPickupGold;
        ICanPickupItems iCanPickupItems = heroControl as ICanPickupItems;
        // The hero must implement both pickup interfaces; either one alone does not burst the
        // chest.
        if (iCanPickupGold != null && iCanPickupItems != null)
        {
            StartCoroutine(BurstCR());
            
        }
    }
    
    private IEnumerator BurstCR()
    {
        if (_alreadyBurst)
        {
            yield break;
        }
        _alreadyBurst = true;
        // Turned off at once so further trigger entries stop reaching this collider while the
        // timed drops play out.
        this.collider.enabled = false;
        // Falls back to the singleton when no handler was supplied through the ItemHandler setter.
        if (_itemHandler == null)
        {
            _itemHandler = global::ItemHandler.Instance;
        }
        if (_effectsController == null)
        {
            _effectsController = EffectsController.Instance;
        }
        switch (_chestOrBarrel)
        {
            case ChestOrBarrel.Chest:
                _effectsController.CreateEffectChestBurst(transform.position);
                break;
            case ChestOrBarrel.Barrel:
                _effectsController.CreateEffectBarrelBurst(transform.position);
                break;
            default:
                Debug.LogWarning("chestOrBarrel default case called, fix me!");
                break;
        }
        
        // Must run before any drop so that PositionToDropItem has positions to return.
        EstablishViableDropPositions();

        for (int i = 0; i < _numGoldHeapsToDrop; i++)
        {
            _itemHandler.RollForGoldDrop(this, true);
            
            yield return new WaitForSeconds(_delayBetweenDrops);
            // The object can be destroyed during the wait; Unity's null check on this ends the
            // coroutine instead of touching a destroyed component.
            if (this == null)
            {
                yield break;
            }
            
        }
        
        for (int i = 0; i < _numItemsToDrop; i++)
        {
            _itemHandler.RollForItemDrop(this, _bonusSpecificItemDrop, true);
            yield return new WaitForSeconds(_delayBetweenDrops);
            if(this == null)
            {
                yield break;
            }
            
        }
        // The specific bonus item is handled once, after both loops, in addition to being passed
        // into every item roll above.
        if (_bonusSpecificItemDrop != null)
        {
            _itemHandler.HandleBonusSpecificItemDrop(_bonusSpecificItemDrop, this, true);
        }
        
        DestroySelf();
        
    }
    
    
    
    private void DestroySelf()
    {
        Destroy(this.gameObject);   
    }
    
    
    
    /// <summary>
    /// Collects the walkable node nearest the chest, then each walkable neighbour reached through
    /// the first grid graph's neighbour offsets, in offset order. The nearest node is added
    /// unconditionally, so the array always has at least one entry.
    /// </summary>
    private void EstablishViableDropPositions()
    {
        Pathfinding.NNConstraint nn = new Pathfinding.NNConstraint();
        nn.constrainWalkability = true;
        Pathfinding.GridGraph gg = AstarPath.active.graphs[0] as Pathfinding.GridGraph;
        int[] offsetsInWantedOrder = gg.neighbourOffsets;
        ArrayList vectorArrayList = new ArrayList();
        
        
        Pathfinding.Node neighbour;
        Pathfinding.Node firstNode = AstarPath.active.GetNearest(this.transform.position, nn).node;
        vectorArrayList.Add((Vector3)(firstNode.position));
        
        for(int i = 0; i < offsetsInWantedOrder.Length; ++i)
        {
            // The neighbour index is the node's flat index plus the offset; for example, index 50
            // with offset -1 gives node 49. Results outside the node array are skipped.
            int neighbourIndex = firstNode.GetNodeIndex() + offsetsInWantedOrder[i];
            if(neighbourIndex < 0 || neighbourIndex >= gg.nodes.Length)
                continue; // beyond the graph's edge
            neighbour = gg.nodes[neighbourIndex];
            if(neighbour.walkable)
            {
                vectorArrayList.Add((Vector3)(neighbour.position));
            }
        }
        _viableItemDropPositionArr = new Vector3[vectorArrayList.Count];
        vectorArrayList.CopyTo(_viableItemDropPositionArr);
    }
    
    
    private Vector3 GetViableDropPosition()
    {
        // Wraps around the array: with three positions, successive reads return indices 0, 1, 2,
        // 0, 1 and so on.
        _dropNumber++;
        if(_dropNumber >= _viableItemDropPositionArr.Length)
        {
            _dropNumber = 0;
        }
        return _viableItemDropPositionArr[_dropNumber];
    }
    
    private enum ChestOrBarrel
    {
        Chest = 0,
        Barrel = 1
    }
}
