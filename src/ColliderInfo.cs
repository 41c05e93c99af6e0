/*
 * Gathers in one pass the components of a hit object that match each gameplay interface or type,
 * and exposes them through properties. Both constructors reduce a Collider or a Collision to its
 * GameObject and call GetGameObjectInfo. Only components on that exact GameObject are scanned, not
 * those on parents or children. A property stays null when no component matches, so callers
 * null-check each one before use.
 */
using UnityEngine;

public class ColliderInfo
{
	
	private ITakeDamage _iTakeDamage;
	private IKnockBackable _iKnockBackable;
	private IBreakable _iBreakable;
	private Actor _actor;
	private ICanFallDie _iCanFallDie;
	private MovingPlatform _movingPlatform;
	private IBurnable _iBurnable;
	private IHaveATeam _iHaveATeam;
	private ICanKnockBack _iCanKnockBack;
	private RollingBoulder _rollingBoulder;
	private BreakablePre _breakablePre;
	private BreakableBase _breakableBase;
	private GameObject _gameObject;
	private IResurrectable _iResurrectable;
	private ICanTeleportEvade _iCanTeleportEvade;
	
	
	/// <summary>
	/// Unlike the backing fields above, these three auto-properties are filled inside
	/// GetGameObjectInfo through their setters, and their public setters also let callers overwrite
	/// them.
	/// </summary>
	public IDamagePopupOnOffSettable IDamagePopupOnOffSettable { get; set; }
	
	public IHookable IHookable { get; set; }
	
	public Chest Chest { get; set; }
	
	
	public ColliderInfo(Collider col)
	{		
		GetGameObjectInfo(col.gameObject);
	}
	
	public ColliderInfo(Collision collision)
	{
		GetGameObjectInfo(collision.gameObject);
	}
	
	public ICanTeleportEvade ICanTeleportEvade
	{
		get
		{
			return _iCanTeleportEvade;
		}
	}
	
	public IResurrectable IResurrectable
	{
		get
		{
			return _iResurrectable;
		}
	}
	
	
	public BreakableBase BreakableBase
	{
		get
		{
			return _breakableBase;
		}
	}
	public BreakablePre BreakablePre
	{
		get
		{
			return _breakablePre;
		}
	}
	public RollingBoulder RollingBoulder
	{
		get
		{
			return _rollingBoulder;
		}
	}
	
	public ICanKnockBack ICanKnockBack
	{
		get
		{
			return _iCanKnockBack;
		}
	}
	
	
	public GameObject GameObject
	{
		get
		{
			return _gameObject;
		}
	}
	
	public IHaveATeam IHaveATeam
	{
		get
		{
			return _iHaveATeam;
		}
	}
	
	public IBurnable IBurnable
	{
		get
		{
			return _iBurnable;
		}
	}
	
	public MovingPlatform MovingPlatform
	{
		get
		{
			return _movingPlatform;
		}
	}
	
	public ICanFallDie ICanFallDie
	{
		get
		{
			return _iCanFallDie;
		}
	}
	
	public ITakeDamage ITakeDamage
	{
		get
		{
			return _iTakeDamage;
		}
	}
	
	public IKnockBackable IKnockBackable
	{
		get
		{
			return _iKnockBackable;
		}
	}
	
	public IBreakable IBreakable
	{
		get
		{
			return _iBreakable;
		}
	}
	
	public Actor Actor
	{
		get
		{
			return _actor;
		}
	}
	
	private void GetGameObjectInfo(GameObject go)
	{
		// Kept so callers can reach the object the collider belongs to, even when no interface
		// matched.
		_gameObject = go;
		Component[] components = go.GetComponents<Component>();
				
		// The checks are separate ifs rather than else-ifs, so one component can fill several
		// slots; for example, a component that is both an Actor and IKnockBackable sets both
		// fields. If two components match the same slot, the later one in the array wins.
		foreach (Component component in components)
		{
			if (component is ITakeDamage)
			{
				_iTakeDamage = (ITakeDamage)component;
			}
			if (component is IKnockBackable)
			{
				_iKnockBackable = (IKnockBackable)component;
			}
			if (component is IBreakable)
			{
				_iBreakable = (IBreakable)component;
			}
			if (component is Actor)
			{
				_actor = (Actor)component;
			}
			if (component is ICanFallDie)
			{
				_iCanFallDie = (ICanFallDie)component;
			}  
			if (component is MovingPlatform)
			{
				_movingPlatform = (MovingPlatform)component;
			}
			if (component is IDamagePopupOnOffSettable)
			{
				IDamagePopupOnOffSettable = (IDamagePopupOnOffSettable)component;
			}
			if (component is IHookable)
			{
				IHookable = (IHookable)component;
			}
			if (component is IBurnable)
			{
				_iBurnable = (IBurnable)component;
			} 
			
			if (component is IHaveATeam)
			{
				_iHaveATeam = (IHaveATeam)component;
			}
			
			if (component is ICanKnockBack)
			{
				_iCanKnockBack = (ICanKnockBack)component;
			}
			
			if (component is RollingBoulder)
			{
				_rollingBoulder = (RollingBoulder)component;
			}
			if (component is BreakablePre)
			{
				_breakablePre = (BreakablePre)component;
			} 
			
			if (component is BreakableBase)
			{
				_breakableBase = (BreakableBase)component;
			}  
			
			if (component is IResurrectable)
			{
				_iResurrectable = (IResurrectable)component;
			}
			
			if (component is ICanTeleportEvade)
			{
				_iCanTeleportEvade = (ICanTeleportEvade)component;
			}
			if (component is Chest)
			{
				Chest = (Chest)component;
			}
			
		}
	}
}
