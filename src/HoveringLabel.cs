/*
 * Keeps a GUI label or icon floating over a world object. Awake records the original parent as the
 * world reference. Start moves this object under the runtime GUI root, builds the widget and
 * listens for the actor's death. Each Update projects the reference position onto the GUI camera.
 */
using UnityEngine;

public class HoveringLabel : MonoBehaviour {
	
	private enum HoveringType { Label, Icon };
	private enum SpriteType { StatusColdSlow };
	[SerializeField] private HoveringType _hoveringType;
	[SerializeField] private SpriteType _spriteType;
		
	[SerializeField] private string _labelText = "Insert text Here";  
	[SerializeField] private int _lineWidth = 150;
	[SerializeField] private Vector3 _fontSize = new Vector3( 20.0f, 20.0f, 1.0f );
	[SerializeField] private int _depth = -10;
		
	[SerializeField] private Actor _actor;
	public Actor Actor { set{ _actor = value; } }
	
	[SerializeField] private bool _destroyOnKnockBack = true;
	public bool DestroyOnKnockBack { set{ _destroyOnKnockBack = value; } }
	
	private Transform _worldSpaceReferenceTrans, _runTimeGUIParentTrans;
	private IconController _iconController;
	private EffectsController _effectsController;
	private Camera _mainCam, _guiCam;	
	private LevelControlInGame _levelControlInGame;
	
	private UILabel _label;
	private Color _colorBeforeOff;
	private bool _off;
	
	void Awake () {
		
		// This is taken in Awake because Start later moves this object under the GUI root.
		_worldSpaceReferenceTrans = transform.parent.transform;	
		
		_effectsController = EffectsController.Instance;
		_iconController = IconController.Instance;
		_levelControlInGame = LevelControlInGame.Instance;
		_levelControlInGame.AddToHoveringLabelCollection( this );
	
	}
	
	
	void Start () {
		
		if( _actor != null ) {
			_actor.OnDeath += OnActorDeath;
			_actor.HoveringLabel = this;
		}
		
		_runTimeGUIParentTrans = _effectsController.RunTimeGUIParent.transform;
		_mainCam = _effectsController.MainCam;
		_guiCam = _effectsController.GUICam;
		
		// Layer 10 is also given to the icon sprite, so both sit on one layer.
		gameObject.layer = 10;
		transform.parent = _runTimeGUIParentTrans;
		
		switch( _hoveringType ){
		
			case HoveringType.Label :
			
				_label = gameObject.AddComponent< UILabel >();
				_label.font = _iconController.FontInGame;
				_label.text = _labelText;
				_label.lineWidth = _lineWidth;
				_label.depth = _depth;
				transform.localScale = _fontSize;
				// Applies a TurnOff that came in before the label existed.
				if( _off ) { TurnOff(); }
			
			break;
			
			case HoveringType.Icon:
				
				transform.localScale = _iconController.CommonIconParentSize;
			
				GameObject spriteGO = new GameObject( "StatusCold SpriteGO" );
				spriteGO.layer = 10;
				spriteGO.transform.parent = transform;
				spriteGO.transform.localPosition = Vector3.zero;
				UISprite sprite = spriteGO.AddComponent< UISprite >();
				sprite.atlas = _iconController.AtlasInGame;
				switch( _spriteType ) {
					case SpriteType.StatusColdSlow :
						sprite.spriteName = _iconController.IconStatusColdInGame;
						break;
				} 
				sprite.depth = _depth;
				sprite.pivot = UIWidget.Pivot.Center;
				sprite.MakePixelPerfect();
				
			break;
		}
		
		//so x points down towards the toon and so if the camera is rotated, so is the object this script is attached to
		//without this, the particularly the tower labels don't look right when you rotate the worldspcae camera		
		transform.localRotation = transform.parent.transform.localRotation; 
		Reposition();
	}
	
	
	void Update () {
		if( _worldSpaceReferenceTrans == null ) { DestroySelf(); return; }
		
		Reposition();
	}
	
	
	void Reposition () {
		// This removes only this component, not the game object.
		if( _worldSpaceReferenceTrans == null ) { Destroy ( this ); return; }
		
		//local = to parent
		//world = world
		//screen = camera, but only world position is actually translated to screen position
		
		Vector3 referenceWorldPos = _worldSpaceReferenceTrans.position;
		// The point goes through the main camera to screen pixels and back through the GUI camera
		// at depth zero.
		Vector3 referenceScreenPos = _mainCam.WorldToScreenPoint( referenceWorldPos );
		referenceScreenPos.z = 0.0f; //this pretty much puts it centered
		Vector3 referenceGUIPos = _guiCam.ScreenToWorldPoint( referenceScreenPos ); 
		transform.position = referenceGUIPos;
		
		//put the label at a fixed local z position
		Vector3 posLocal = transform.localPosition;
		// The label sits at a fixed local depth of 10 under the GUI root.
		posLocal.z = 10.0f;
		transform.localPosition = posLocal;
	}
	
	
	private void OnActorDeath( Actor dyingActor ){
		// Unity's overloaded equality makes this false once the label is destroyed, so a late
		// death event does nothing.
		if( this != null ){ DestroySelf(); }
	}
	
	
	public void KnockedBack() {
		if( _destroyOnKnockBack ){ DestroySelf(); }
	}
	
	
	public void TurnOff() {
		_off = true;
		if( _label != null ) {
			// Hiding saves the colour and sets full transparency. Without a label only the flag is
			// kept.
			_colorBeforeOff = _label.color;
			_label.color = new Color ( 0.0f, 0.0f, 0.0f, 0.0f );
		}
	}
	
	
	public void TurnOn () {
		_off = false;
		if( _label != null ) {
			_label.color = _colorBeforeOff;
		}
	}
	
	
	private void DestroySelf() {
		// This also destroys the world object the label was first attached to.
		if( _worldSpaceReferenceTrans != null ) { Destroy( _worldSpaceReferenceTrans.gameObject ); }
		Destroy ( gameObject );
	}
	
}
