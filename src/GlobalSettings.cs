/*
 * Holds inspector-tuned game settings and pushes them into singletons in Awake. Power thresholds
 * go to PowerLevelController, the firewall threshold goes to TouchInterpreter, and the rest go to
 * LevelControlInGame. The object then destroys itself, so the values live on only where Awake put
 * them, and later edits to this component do nothing in play. The two public CheckResize methods
 * return arrays matched to the CreepArchetype and CutScene enum counts, trimming or padding while
 * keeping existing entries. Nested serializable classes group lives and drop pool chances for the
 * inspector.
 */
using UnityEngine;

public class GlobalSettings : MonoBehaviour {
		/******DATA MEMBERS (ALPHABETICAL)******/
			
		[SerializeField]
		private float _goldDropRate = 50; //1 - 100
		[SerializeField]
		private float _itemDropRate = 5; //1 - 100
		
		/// <summary>
		/// Chooses in Awake which range fields reach LevelControlInGame. AllSameRange sends
		/// _allSpellRange to all four spells, IndividualRanges sends the four separate values, and
		/// any other value sends none.
		/// </summary>
		[SerializeField]
		private SpellsMaxRangeSetting _spellsMaxRangeSetting = SpellsMaxRangeSetting.AllSameRange;
		
		[SerializeField]
		private float _allSpellRange = 15;
		/// <summary>
		/// Read only under IndividualRanges, like the three fields after it.
		/// </summary>
		[SerializeField]
		private float _fireballRange = 15;
		[SerializeField]
		private float _frostNovaRange = 15;
		[SerializeField]
		private float _meteorRange = 15;
		[SerializeField]
		private float _teleportRange = 15;
		
		
		/// <summary>
		/// Goes to TouchInterpreter rather than LevelControlInGame.
		/// </summary>
		[SerializeField]
		private float _firewallScreenThreshold = 500;
		
		[SerializeField]
		private float _corpseDisappearTime = 5;
		
		
		/// <summary>
		/// The three rag doll flags are copied one to one into same-named LevelControlInGame
		/// properties in Awake.
		/// </summary>
		[SerializeField]
		private bool _actorsRagDollOnKnockBack = true;
		[SerializeField]
		private bool _actorsRagDollOnDeath = true;
		[SerializeField]
		private bool _actorsRagDollOnToss = true;
		
		[SerializeField]
		private bool _npcsSurviveDespiteHeroLifeLost = true;
		
		/// <summary>
		/// Counted from the CreepArchetype enum when the instance is created. The three arrays
		/// below start with one slot per archetype, and CheckResizeArrayToFitArchetypeEnum can
		/// bring a mismatched array back to this count.
		/// </summary>
		private int _creepArchetypeEnumMemberNum = System.Enum.GetValues(typeof(CreepArchetype)).Length;
		[SerializeField]
		private PerPowerLevel[] _creepArchetypeHealthPerPowerLevelArr = new PerPowerLevel[System.Enum.GetValues(typeof(CreepArchetype)).Length];
		[SerializeField]
		private PerPowerLevel[] _creepArchetypeDamagePerPowerLevelArr = new PerPowerLevel[System.Enum.GetValues(typeof(CreepArchetype)).Length];
		[SerializeField]
		private PerPowerLevel[] _creepArchetypeSpeedPerPowerLevelArr = new PerPowerLevel[System.Enum.GetValues(typeof(CreepArchetype)).Length];
		
		/// <summary>
		/// Sent to PowerLevelController in Awake rather than to LevelControlInGame.
		/// </summary>
		[SerializeField]
		private float[] _powerNeededForLevelArr;
		
		[SerializeField]
		private float[] _heroSpeedMultFromPowerLevelArr;
		
		[SerializeField]
		private float _tossYMult = 4;
		
		[SerializeField]
		private float[] _tossVelocityPerPowerLevelArr;
	
		[SerializeField]
		private float[] _hookSpeedPerPowerLevelArr;
		
		
		
		
		[SerializeField]
		private float[] _creepPowerGivenOnDeathArr;
				
		
		[SerializeField]
		private bool _nonKnockBackFallDeathGivesPowerPackageToHero = true;
		
		[SerializeField]
		private bool _heroProjectilesFindHeightWithRayCasts;
		[SerializeField]
		private bool _npcProjectilesFindHeightWithRayCasts;
		[SerializeField]
		private bool _npcRayWithTerrainMaskBeforeProjectiles;
		
		
		
		
		
		
		
		[SerializeField]
		private DropPoolChancePerPowerLevel[] _dropPoolChancePerPowerLevelArr;
		
		
		[SerializeField]
		private bool _deathWithoutICanGainLosePowerGivesPowerPackageToHero = true;
		
		[SerializeField]
		private int _maxCreepPowerLevel = 5;
		
		/// <summary>
		/// Its NumLivesPerLevel is passed through AddToLevelLives rather than assigned like the
		/// other settings, and is also exposed as HeroBaseLives.
		/// </summary>
		[SerializeField]
		private Lives _lives;	
		
		//hero
		[SerializeField]
		private float _armorHalfWayPoint = 100; //when your armor value == this, then damage reduction will be half
		[SerializeField]
		private float _heroBaseDamage = 30;
		[SerializeField]
		private float _heroBaseArmor;
		[SerializeField]
		private float _heroBaseMoveSpeed = 200; //magic number from HeroController
		
		
		
		[SerializeField]
		private float[] _creepGameLevelHealthMultArr;
		[SerializeField]
		private float[] _creepGameLevelDamageMultArr;
		
		[SerializeField]
		private float[] _damageMultPerPowerLevelArrBurnAuraDefault;
		[SerializeField]
		private float[] _damageMultPerPowerLevelArrLightningAuraDefault;
		
		//rewards
		[SerializeField]
		private float _scoreGivenOnCreepDeath = 20;
		
		public int testInt = 14;
		
		/// <summary>
		/// Starts with one slot per CutScene enum member; CheckResizeArrayToFitCutSceneEnum
		/// restores that length.
		/// </summary>
		[SerializeField]
		private CutSceneInfo[] _cutSceneInfoArr = new CutSceneInfo[System.Enum.GetValues(typeof(CutScene)).Length];
		
		/// <summary>
		/// Singleton references fetched in Awake and used only there.
		/// </summary>
		private PowerLevelController _powerLevelController;
		private TouchInterpreter _touchInterpreter;
		private LevelControlInGame _levelControlInGame;
		
		/******PROPERTIES******/
	
		public float HeroBaseDamage{
				get{ return _heroBaseDamage; }
		}//HeroBaseDamage
	
		public float HeroBaseMoveSpeed{
				get{ return _heroBaseMoveSpeed; }
		}//HeroBaseMoveSpeed
		
		public float HeroBaseArmor{
				get{ return _heroBaseArmor; }
		}//HeroBaseArmor
		
		public int HeroBaseLives{
				get{ return _lives.NumLivesPerLevel; }
		}//HeroBaseLives
		
		public CutSceneInfo[] CutSceneInfoArr{
				get{ return _cutSceneInfoArr; }
				set{ _cutSceneInfoArr = value; }
		}//CutSceneInfoArr

		public PerPowerLevel[] CreepArchetypeHealthPerPowerLevelArr{
			get{ return _creepArchetypeHealthPerPowerLevelArr; }
			set{ _creepArchetypeHealthPerPowerLevelArr = value; }
		}//CreepArchetypeHealthPerPowerLevelArr
	
		public PerPowerLevel[] CreepArchetypeDamagePerPowerLevelArr{
			get{ return _creepArchetypeDamagePerPowerLevelArr; }
			set{ _creepArchetypeDamagePerPowerLevelArr = value; }
		}//CreepArchetypeDamagePerPowerLevelArr
		
		public PerPowerLevel[] CreepArchetypeSpeedPerPowerLevelArr{
			get{ return _creepArchetypeSpeedPerPowerLevelArr; }
			set{ _creepArchetypeSpeedPerPowerLevelArr = value; }
		}//CreepArchetypeSpeedPerPowerLevelArr
		
		public SpellsMaxRangeSetting SpellsMaxRangeSetting{
			get{ return _spellsMaxRangeSetting; }
		}//SpellsMaxRangeSetting
	
		public float[] PowerNeededForLevelArr{
				get{ return _powerNeededForLevelArr; }
		}//PowerNeededForLevelArr
		
		public float FireWallScreenThreshold{
            get{ return _firewallScreenThreshold; }
        }//FireWallScreenThreshold
	
		public int CreepArchetypeEnumMemberNum{
				get{ return _creepArchetypeEnumMemberNum; }
		}//get
        
		/*******METHODS******/
	
		private void Awake(){
				_powerLevelController = PowerLevelController.Instance;
				_powerLevelController.SetPowerNeededForLevelArr(_powerNeededForLevelArr);
				
				_touchInterpreter = TouchInterpreter.Instance;
				_touchInterpreter.FireWallScreenThreshold = _firewallScreenThreshold;
				
				_levelControlInGame = LevelControlInGame.Instance;
				
				_levelControlInGame.HeroSpeedMultFromPowerLevelArr = _heroSpeedMultFromPowerLevelArr;
				_levelControlInGame.CorpseDisappearTime = _corpseDisappearTime;
				_levelControlInGame.GoldDropRate = _goldDropRate;
				_levelControlInGame.ItemDropRate = _itemDropRate;
				_levelControlInGame.AddToLevelLives(_lives.NumLivesPerLevel);
				_levelControlInGame.LivesPerDiamondUsed = _lives.LivesPerDiamondUsed;
				_levelControlInGame.ActorsRagDollOnKnockBack = _actorsRagDollOnKnockBack;
				_levelControlInGame.ActorsRagDollOnDeath = _actorsRagDollOnDeath;
				_levelControlInGame.ActorsRagDollOnToss = _actorsRagDollOnToss;
				_levelControlInGame.NPCsSurviveDespiteHeroLifeLost = _npcsSurviveDespiteHeroLifeLost;
				_levelControlInGame.CreepArchetypeHealthPerPowerLevelArr = _creepArchetypeHealthPerPowerLevelArr;
				_levelControlInGame.CreepArchetypeDamagePerPowerLevelArr = _creepArchetypeDamagePerPowerLevelArr;
				_levelControlInGame.CreepArchetypeSpeedPerPowerLevelArr = _creepArchetypeSpeedPerPowerLevelArr;
				_levelControlInGame.TossVelocityPerPowerLevelArr = _tossVelocityPerPowerLevelArr;
				_levelControlInGame.TossYMult = _tossYMult;
				_levelControlInGame.HookSpeedPerPowerLevelArr = _hookSpeedPerPowerLevelArr;
				_levelControlInGame.CreepPowerGivenOnDeathPerPowerLevelArr = _creepPowerGivenOnDeathArr;
				_levelControlInGame.SpellsMaxRangeSetting = _spellsMaxRangeSetting;
				_levelControlInGame.NPCProjectilesFindHeightWithRayCasts = _npcProjectilesFindHeightWithRayCasts;
				_levelControlInGame.HeroProjectilesFindHeightWithRayCasts = _heroProjectilesFindHeightWithRayCasts;
				_levelControlInGame.NPCRayWithTerrainMaskBeforeProjectiles = _npcRayWithTerrainMaskBeforeProjectiles;
				
				_levelControlInGame.NonKnockBackFallDeathGivesPowerPackageToHero = _nonKnockBackFallDeathGivesPowerPackageToHero;
				_levelControlInGame.DeathWithoutICanGainLosePowerGivesPowerPackageToHero = _deathWithoutICanGainLosePowerGivesPowerPackageToHero;
				_levelControlInGame.MaxCreepPowerLevel = _maxCreepPowerLevel;
				
				_levelControlInGame.CutSceneInfoArr = _cutSceneInfoArr;
				
				_levelControlInGame.ArmorHalfWayPoint = _armorHalfWayPoint;
				_levelControlInGame.HeroBaseDamage = _heroBaseDamage;
				_levelControlInGame.HeroBaseArmor = _heroBaseArmor;
				_levelControlInGame.HeroBaseMoveSpeed = _heroBaseMoveSpeed;
				
				_levelControlInGame.ScoreGivenOnCreepDeath = _scoreGivenOnCreepDeath;
				
				_levelControlInGame.CreepGameLevelHealthMultArr = _creepGameLevelHealthMultArr;
				_levelControlInGame.CreepGameLevelDamageMultArr = _creepGameLevelDamageMultArr;
				
				_levelControlInGame.DamageMultPerPowerLevelArrBurnAuraDefault = _damageMultPerPowerLevelArrBurnAuraDefault;
				_levelControlInGame.DamageMultPerPowerLevelArrLightningAuraDefault = _damageMultPerPowerLevelArrLightningAuraDefault;
				
				switch(_spellsMaxRangeSetting){
					case SpellsMaxRangeSetting.AllSameRange:
					_levelControlInGame.FireBallRange = _allSpellRange;
					_levelControlInGame.FrostNovaRange = _allSpellRange;
					_levelControlInGame.MeteorRange = _allSpellRange;
					_levelControlInGame.TeleportRange = _allSpellRange;
					break;
					
					case SpellsMaxRangeSetting.IndividualRanges:
					_levelControlInGame.FireBallRange = _fireballRange;
					_levelControlInGame.FrostNovaRange = _frostNovaRange;
					_levelControlInGame.MeteorRange = _meteorRange;
					_levelControlInGame.TeleportRange = _teleportRange;
					break;
				}//switch
				
				// Unity defers Destroy to the end of the frame, and by then every setting above
				// has already been handed over.
				Destroy(gameObject);
		}//Awake
		
		/// <summary>
		/// Returns an array of exactly CreepArchetype's member count, and arr must not be null.
		/// With 3 members, a length-5 input gives 3 fresh entries holding the FloatArr of
		/// arr[0..2]. A length-2 input gives 3 entries, the last a new default PerPowerLevel. A
		/// length-3 input is returned as is. Only FloatArr is carried into the fresh entries.
		/// </summary>
		public PerPowerLevel[] CheckResizeArrayToFitArchetypeEnum(PerPowerLevel[] arr){
				int archetypeNum = System.Enum.GetValues(typeof(CreepArchetype)).Length;
				
				// Every slot is filled before copying, so the padded tail in the growing case is
				// never null.
				PerPowerLevel[] returnArr = new PerPowerLevel[archetypeNum];
				for(int j = 0; j < archetypeNum; j++){
						returnArr[j] = new PerPowerLevel();
				}//for
				
				if(arr.Length > archetypeNum){
						//remove extras
						for(int i = 0; i < archetypeNum; i++){
								returnArr[i].FloatArr = arr[i].FloatArr;
						}//for
						
						return returnArr;
				}//if
				else if(arr.Length < archetypeNum){
						//add to make correct length
						for(int i = 0; i < arr.Length; i++){
								returnArr[i].FloatArr = arr[i].FloatArr;
						}//for
				
						return returnArr;
				}//if
				else{
						return arr;
				}//else
		}//CheckResizeArrayToFitArchetypeEnum
		
		/// <summary>
		/// Same scheme as CheckResizeArrayToFitArchetypeEnum, applied to the CutScene enum. A
		/// mismatched array is trimmed or padded into fresh CutSceneInfo entries, copying the nine
		/// listed fields from each kept input entry. An array whose length already matches is
		/// returned unchanged.
		/// </summary>
		public CutSceneInfo[] CheckResizeArrayToFitCutSceneEnum(CutSceneInfo[] arr){
				int cutSceneOptionsNum = System.Enum.GetValues(typeof(CutScene)).Length;
				
				CutSceneInfo[] returnArr;
				if(arr.Length > cutSceneOptionsNum){
						//remove extras
						returnArr = new CutSceneInfo[cutSceneOptionsNum];
						for(int j = 0; j < cutSceneOptionsNum; j++){
								returnArr[j] = new CutSceneInfo();
						}//for
				
						for(int i = 0; i < cutSceneOptionsNum; i++){
								returnArr[i].FadeInTimeBegin = arr[i].FadeInTimeBegin;
								returnArr[i].FadeOutTimeBegin = arr[i].FadeOutTimeBegin;
								returnArr[i].ColorBegin = arr[i].ColorBegin;
								returnArr[i].FadeInTimeEnd = arr[i].FadeInTimeEnd;
								returnArr[i].FadeOutTimeEnd = arr[i].FadeOutTimeEnd;
								returnArr[i].ColorEnd = arr[i].ColorEnd;
								returnArr[i].AnimationClip = arr[i].AnimationClip;
								returnArr[i].HasDialogue = arr[i].HasDialogue;
								returnArr[i].DialogueArr = arr[i].DialogueArr;
						}//for
						
						return returnArr;
				}//if
				else if(arr.Length < cutSceneOptionsNum){
						//add to make correct length
						returnArr = new CutSceneInfo[cutSceneOptionsNum];
						for(int j = 0; j < cutSceneOptionsNum; j++){
								returnArr[j] = new CutSceneInfo();
						}//for
						
						for(int i = 0; i < arr.Length; i++){
								returnArr[i].FadeInTimeBegin = arr[i].FadeInTimeBegin;
								returnArr[i].FadeOutTimeBegin = arr[i].FadeOutTimeBegin;
								returnArr[i].ColorBegin = arr[i].ColorBegin;
								returnArr[i].FadeInTimeEnd = arr[i].FadeInTimeEnd;
								returnArr[i].FadeOutTimeEnd = arr[i].FadeOutTimeEnd;
								returnArr[i].ColorEnd = arr[i].ColorEnd;
								returnArr[i].AnimationClip = arr[i].AnimationClip;
								returnArr[i].HasDialogue = arr[i].HasDialogue;
								returnArr[i].DialogueArr = arr[i].DialogueArr;
						}//for
				
						return returnArr;
				}//if
				else{
						return arr;
				}//else
		}//CheckResizeArrayToFitCutSceneEnum
	
		/// <summary>
		/// Four inspector percentages for the drop pools at one power level.
		/// </summary>
		[System.Serializable]
		private class DropPoolChancePerPowerLevel{
				/******DATA MEMBERS (ALPHABETICAL)******/
				[SerializeField]
				private int _nothing;
				[SerializeField]
				private int _lowPoolPercent;
				[SerializeField]
				private int _standardPoolPercent;
				[SerializeField]
				private int _premiumPoolPercent;
		
				/******PROPERTIES******/
				public int[] DropPoolPercentArr{
						// Builds a new array on every read, in fixed order: nothing at 0, low at
						// 1, standard at 2, premium at 3. Writing to the returned array leaves the
						// fields unchanged.
						get{ 
								int[] dropPoolPercentArr = new int[4];
								dropPoolPercentArr[0] = _nothing;
								dropPoolPercentArr[1] = _lowPoolPercent;
								dropPoolPercentArr[2] = _standardPoolPercent;
								dropPoolPercentArr[3] = _premiumPoolPercent;
								
								return dropPoolPercentArr; 
						}//get
				}//DropPoolPercentArr
				
		}//DropPoolChancePerPowerLevel
		
		/// <summary>
		/// Lives per level and lives granted per diamond used; the diamond value defaults to 0
		/// unless set in the inspector.
		/// </summary>
		[System.Serializable]
		private class Lives{
				/******DATA MEMBERS (ALPHABETICAL)******/
				[SerializeField]
				private int _numLivesPerLevel = 2;
				[SerializeField]
				private int _livesPerDiamondUsed;
				
				/******PROPERTIES******/
				public int NumLivesPerLevel{
					get{ return _numLivesPerLevel; }
				}//NumLivesPerLevel
				public int LivesPerDiamondUsed{
						get{ return _livesPerDiamondUsed; }
				}//LivesPerDiamondUsed
				
		}
}//GlobalSettings
