/*
 * Acts as the persistent central singleton: it owns the game's managers, tracks spawned entities
 * and drives the level flow. Entities report creation and destruction through static BaseEntity
 * events and are sorted into scene, player and enemy lists. Each frame the assistants are updated,
 * and each scene entity is switched on or off by its distance to the player. Level events lead to
 * completion or failure, which pause the game, store active booster data in progress and open a
 * result dialogue. Restart, next and exit reset the assistants and hand off to LevelController.
 */
using System;
using System.Collections.Generic;
using GameEngine.Core;
using GameEngine.Events;
using GameEngine.GameInput;
using GameEngine.InventorySystem;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UI.Content.Dialogues;
using UnityEngine;

public class GameController : MonoSingleton<GameController>, IGameController, EventListener<LevelEvent>, EventListener<GameEvent>
{
    public Inventory Inventory { get; private set; }
    public BoostManager BoostManager { get; private set; }
    public AchievementsManager Achievements { get; private set; }
    public ShopController Shop { get; private set; }
    public bool IsGamePaused => _gamePaused;
    
    /// <summary>
    /// These are squared distances, compared with sqrMagnitude in UpdateNearEntities. An entity
    /// turns on at or under the first and off beyond the second, so a larger second value leaves a
    /// band where the state is left as it is.
    /// </summary>
    public float ActiveEnemiesSqrDistance;
    public float InactiveEnemiesSqrDistance;

	private List<BaseEntity> _sceneEntities = new List<BaseEntity>();
    private List<IGameAssistant> _gameAssistants = new List<IGameAssistant>();
    private List<Character> _players = new List<Character>();
    private List<Character> _enemies = new List<Character>();
    
    private bool _gamePaused;
    /// <summary>
    /// Set once StartAssistants has run, so AddGameAssistant starts late registrations itself.
    /// </summary>
    private bool _wasStartAssistants;
    
    protected override void Init()
    {
	    base.Init();

	    DontDestroyOnLoad(this);
	    BoostManager = new BoostManager();
		Inventory = new Inventory();
		Achievements = new AchievementsManager();
		Shop = new ShopController();
		
		BaseEntity.OnCreateEntity += BaseEntity_OnCreateEntity;
		BaseEntity.OnDestroyEntity += BaseEntity_OnDestroyEntity;
	}

    protected override void OnDestroy()
    {
	    // Any object other than the current _instance returns here, which leaves the static event
	    // handlers and the entity list untouched.
	    if (_instance != this) 
		    return;
	    
	    EventRegister.EventStopListening<GameEvent>(this);
	    EventRegister.EventStopListening<LevelEvent>(this);
		BaseEntity.OnCreateEntity -= BaseEntity_OnCreateEntity;
		BaseEntity.OnDestroyEntity -= BaseEntity_OnDestroyEntity;
	    ReleaseAssistants();
	    DespawnAllEntities();
	    
		base.OnDestroy();
    }

    public Bounds GetCurrentLevelBounds()
    {
	    // Returns fixed bounds centred 200 units along x with a size of 200 by 100, whatever level
	    // is loaded.
	    return new Bounds(Vector3.right * 200, new Vector3(200, 100, 0));
    }

    private void Start()
    {
	    EventRegister.EventStartListening<GameEvent>(this);
	    EventRegister.EventStartListening<LevelEvent>(this);
	    StartAssistants();
    }

    private void Update()
    {
	    UpdateAssistants();
	    UpdateNearEntities();
    }

    /// <summary>
    /// Returns the most recently added player that still exists. While searching it removes
    /// destroyed entries, which compare equal to null in Unity, from the end of the list. Returns
    /// null when none remain.
    /// </summary>
    public Character GetPlayer()
    {
	    for (int i = _players.Count - 1; i >= 0; i--)
	    {
		    if (_players[i] == null)
			    _players.RemoveAt(i);
		    else
			    return _players[i];
	    }
			
	    return null;
    }

	private void BaseEntity_OnDestroyEntity(BaseEntity ent)
    {
	    RemoveSceneEntity(ent);

	    if (ent is Character)
	    {
		    Character character = ent as Character;
		    
		    if(character.CharacterType == Character.CharacterTypes.Player)
		    {
			    if (_players.Contains(character))
				    _players.Remove(character);
		    }
		    else
		    {
			    if(_enemies.Contains(character))
				    _enemies.Remove(character);
		    }
	    }
    }

	private void BaseEntity_OnCreateEntity(BaseEntity ent)
    {
	    AddSceneEntity(ent);
	    
	    if (ent is Character)
	    {
		    Character character = ent as Character;
		    
		    // A character of any type other than Player is tracked as an enemy.
		    if(character.CharacterType == Character.CharacterTypes.Player)
		    {
			    if (!_players.Contains(character))
				    _players.Add(character);
		    }
		    else
		    {
			    if(!_enemies.Contains(character))
				    _enemies.Add(character);
		    }
	    }
    }

    public void ActionToAllSceneEntities(Action<IEntity> action)
    {
	    for (int i = 0; i < _sceneEntities.Count; i++)
	    {
		    action.Invoke(_sceneEntities[i]);
	    }
    }
    
    private void AddSceneEntity(BaseEntity ent)
    {
	    if (!_sceneEntities.Contains(ent))
		    _sceneEntities.Add(ent);
    }

    private void RemoveSceneEntity(BaseEntity ent)
    {
	    if (_sceneEntities.Contains(ent))
		    _sceneEntities.Remove(ent);
    }

    private void DespawnAllEntities()
    {
	    // Iterates over a copy, so the loop stays valid even if despawning changes _sceneEntities
	    // through the destroy handler.
	    BaseEntity[] ents = _sceneEntities.ToArray();
	    
	    foreach (BaseEntity e in ents)
		    e.Despawn();
	    
	    _sceneEntities.Clear();
    }

    private void UpdateNearEntities()
    {
		Character player = GetPlayer();
		
		if(player == null)
			return;

		for (int i = 0; i < _sceneEntities.Count; i++)
		{
			if(_sceneEntities[i] == null)
				continue;

			// Example with ActiveEnemiesSqrDistance 100 and InactiveEnemiesSqrDistance 400: an
			// inactive entity 8 units away (64) turns on, one 15 units away (225) keeps its state,
			// and one 25 units away (625) turns off.
			Vector3 offset = _sceneEntities[i].transform.position - player.transform.position;

			if (offset.sqrMagnitude <= ActiveEnemiesSqrDistance && !_sceneEntities[i].gameObject.activeSelf)
			{
				_sceneEntities[i].gameObject.SetActive(true);
			}

			if (offset.sqrMagnitude > InactiveEnemiesSqrDistance && _sceneEntities[i].gameObject.activeSelf)
			{
				_sceneEntities[i].gameObject.SetActive(false);
			}
		}
    }

    public void AddGameAssistant(IGameAssistant gameAssist)
    {
	    _gameAssistants.Add(gameAssist);

	    if (_wasStartAssistants)
		    gameAssist.Start();
    }

    public void RemoveGameAssistant(IGameAssistant gameAssist)
    {
	    _gameAssistants.Remove(gameAssist);
    }

    private void StartAssistants()
    {
	    for (int i = 0; i < _gameAssistants.Count; i++)
	    {
		    _gameAssistants[i].Start();
	    }

	    _wasStartAssistants = true;
    }

    private void UpdateAssistants()
    {
	    for (int i = 0; i < _gameAssistants.Count; i++)
	    {
		    _gameAssistants[i].Update();
	    }
    }

    private void ResetAssistants()
    {
	    for (int i = 0; i < _gameAssistants.Count; i++)
	    {
		    _gameAssistants[i].Reset();
	    }
    }
    
    private void ReleaseAssistants()
    {
	    for (int i = 0; i < _gameAssistants.Count; i++)
	    {
		    _gameAssistants[i].Release();
	    }
	    
	    // The list is cleared after release, so assistants have to register again before they are
	    // updated.
	    _gameAssistants.Clear();
    }

    public void ResetGame()
    {
	    ResetAssistants();
    }

    /// <summary>
    /// Only sets the flag and leaves Time.timeScale as it is, while ResumeGame sets the time scale
    /// back to 1.
    /// </summary>
    public void PauseGame()
    {
	    if (_gamePaused)
		    return;

	    _gamePaused = true;
    }

    public void ResumeGame()
    {
	    if (!_gamePaused)
		    return;

	    _gamePaused = false;
	    Time.timeScale = 1;
    }

    public void CompleteLevel()
    {
	    Debug.Log("GC.Complete Level");

	    PauseGame();
	    // Disables the player's Health component and locks input, then writes the still-active
	    // boosters into progress before the level progress is saved.
	    GetPlayer().GetComponent<Health>().enabled = false;
	    PlayerInput.Instance.LockInput(true);
	    UserDataController.Instance.Progress.ActiveBoosters = BoostManager.GetActiveBoostersData();

	    SaveLevelProgress();
	    
	    // Computed before LevelController.CompleteLevel advances the current level and planet
	    // numbers, so it describes the level just finished: the third level (index 2) of a planet
	    // whose one-based number is listed in PromocodePlanets.
	    bool hasPromocode = LevelController.Instance.CurrLevelNum == 2 &&
	                        ResourceManager.GetGameSettings().PromocodePlanets.Contains(LevelController.Instance.CurrPlanetNum + 1);

	    // Any exception from completing the level is ignored here, including the one thrown after
	    // the last planet system, so a dialogue still opens.
	    try
	    {
			LevelController.Instance.CompleteLevel();
			EventManager.TriggerEvent(new InGameEvent(InGameEvent.EventTypes.LevelComplete));
	    }
	    catch
	    {
	    }

	    if (hasPromocode)
	    {
		    // The victory dialogue opens only once the promocode window starts to close.
		    Get.MainUI.OpenDialogue<UIPromocodeWindow>().OnNextCloseStart += () =>
		    {
			    Get.MainUI.OpenDialogue<UILevelVictoryDialogue>();
		    };
	    }
	    else
	    {
			Get.MainUI.OpenDialogue<UILevelVictoryDialogue>();
		}
    }

    public void FailLevel()
    {
	    Debug.Log("GC.FailLevel");

	    PauseGame();
	    UserDataController.Instance.Progress.ActiveBoosters = BoostManager.GetActiveBoostersData();
	    PlayerInput.Instance.LockInput(true);
	    
	    EventManager.TriggerEvent(new InGameEvent(InGameEvent.EventTypes.LevelFailed));
	    
	    Get.MainUI.OpenDialogue<UILevelDefeatDialogue>();
    }

    public void RestartLevel()
    {
	    Debug.Log("GC.RestartLevel");
	    
	    ResetGame();
	    LevelController.Instance.RestartLevel();
    }

    public void NextLevel()
    {
	    Debug.Log("GC.NextLevel");
	    
	    ResetGame();
	    // ResetGame runs first. If the new current level id is above PlayableLevelLimit, the game
	    // exits to the lobby instead of loading.
	    if (!LevelController.Instance.CanPlayCurrentLevel())
	    {
		    ExitLevel();
		    return;
	    }
	    
		LevelController.Instance.LoadLevel(LevelController.Instance.CurrLevelId);
		LevelController.Instance.StartLevel();
    }

    public void ExitLevel()
    {
	    // Ignored while a scene load is in progress, so repeated exits do not start a second load.
	    if (MonoSingleton<SceneLoader>.Instance.Loading)
		    return;
	    
	    Debug.Log("ExitLevel");

	    ResetGame();
	    LevelController.Instance.ExitLevel();
	    MonoSingleton<SceneLoader>.Instance.LoadScene("Lobby");
    }
    
     /// <summary>
     /// Builds a LevelProgress for the current level from its id, index and elapsed time, and marks
     /// it complete before saving.
     /// </summary>
     private void SaveLevelProgress()
    {
	    LevelProgress progress = LevelController.Instance.GetCurrLevelProgress();
	    progress.Complete = true;
	    UserDataController.Instance.SaveLevelProgress(progress);
    }

    public void OnEvent(LevelEvent evt)
    {
	    Debug.Log("GC.OnLevelEvent: "+evt.EventType);
	    
	    switch (evt.EventType)
	    {
		    case LevelEvent.EventTypes.PlayerTakeLevelEnd:
			    CompleteLevel();
			    break;
		    case LevelEvent.EventTypes.PlayerDeath:
			    FailLevel();
			    break;
	    }
    }

    public void OnEvent(GameEvent evt)
    {
	    Debug.Log("GC.OnGameEvent: "+evt.EventName);
	    
	    // After a level scene loads, active boosters move onto the new player.
	    if(evt.EventName.Equals("levelLoaded"))
		    BoostManager.ReapplyBoosters();
    }
}
