/*
 * Holds, in a lazily created singleton, the campaign map of planet systems, planets and levels,
 * along with the current position and the play state. HandleSavedData has to run before the map is
 * used: it builds the map from game settings and saved progress and unlocks the next entries. A
 * level id packs the system, planet and level index into one int, and the conversions here go both
 * ways. Loading goes through SceneLoader and ends with a levelLoaded game event. Completing a
 * level marks it and moves the current position to the next level, planet or system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameEngine.Core;
using GameEngine.Events;
using UnityEngine;

public class LevelController : ILevelController
{
    public static LevelController Instance
    {
	    get
	    {
		    if (_instance == null)
		    {
			    _instance = new LevelController();
			    _instance.Init();
		    }

		    return _instance;
	    }
    }

    public int CurrPlanetSystemNum => _currPlanetSystemNum;
    public int CurrPlanetNum => _currPlanetNum;
    public int CurrLevelNum => _currLevelNum;
    public float CurrLevelTime => _currentLevelTime;
    /// <summary>
    /// For system 1, planet 2, level index 0 the id is LEVEL_ID_CALC_PLANETSYSTEM_FACTOR + 2 *
    /// LEVEL_ID_CALC_PLANET_FACTOR + 1. The +1 makes level ids one-based within a planet.
    /// </summary>
    public int CurrLevelId => CurrPlanetSystemNum * Constants.LEVEL_ID_CALC_PLANETSYSTEM_FACTOR + CurrPlanetNum * Constants.LEVEL_ID_CALC_PLANET_FACTOR + CurrLevelNum + 1;
    public int AvailLevellId
    {
	    get
	    {
		    // Takes the first Available system, then its last Available planet and that planet's
		    // last Available level. If no system is Available, the current level id is returned.
		    var sys = _planetSystems.FirstOrDefault(x => x.State == State.Available);

		    if (sys != null)
		    {
			    return sys.Planets.FindLast(x => x.State == State.Available).Levels.FindLast(l => l.State == State.Available).Id;
		    }

		    return CurrLevelId;
	    }
	}
    /// <summary>
    /// True for any state other than Loading and Loaded, including Finished.
    /// </summary>
    public bool LevelStarted => _levelState != LevelStates.Loading && _levelState != LevelStates.Loaded;
    public PlanetSystem CurrentPlanetSystem => _planetSystems[_currPlanetSystemNum];
    public Planet CurrentPlanet => _planetSystems[_currPlanetSystemNum].Planets[_currPlanetNum];

    private static LevelController _instance;
    
    private PlanetSystem[] _planetSystems;
    private int _currLevelNum;
    private int _currPlanetNum;
    private int _currPlanetSystemNum;
    private float _currentLevelTime;
    private LevelStates _levelState;

    void Init()
    {
    }
    
    public bool SelectLevel(int levelId)
    {
	    // Inverts CurrLevelId: integer division strips off the system, then the planet, and the
	    // remainder minus 1 is the level index. This decoding holds only while the level part
	    // stays below the planet factor and the planet part below the system factor.
	    int planetSys = levelId / Constants.LEVEL_ID_CALC_PLANETSYSTEM_FACTOR;
	    levelId -= planetSys * Constants.LEVEL_ID_CALC_PLANETSYSTEM_FACTOR;
	    int planet = levelId / Constants.LEVEL_ID_CALC_PLANET_FACTOR;
	    int level = levelId - planet*Constants.LEVEL_ID_CALC_PLANET_FACTOR - 1;

	    return SelectLevel(planetSys, planet, level);
    }
    
    public bool SelectLevel(int planetSystemNum, int planetNum, int levelNum)
    {
	    Level level = GetLevel(planetSystemNum, planetNum, levelNum);

	    // For an unknown or locked level this returns false and keeps the current selection.
	    if (level == null || level.State == State.Locked)
			    return false;
	    
		_currLevelNum = levelNum;
	    _currPlanetNum = planetNum;
	    _currPlanetSystemNum = planetSystemNum;

	    return true;
    }
    
    public Level GetLevel(int levelId)
    {
	    int planetSys = levelId / Constants.LEVEL_ID_CALC_PLANETSYSTEM_FACTOR;
	    levelId -= planetSys * Constants.LEVEL_ID_CALC_PLANETSYSTEM_FACTOR;
	    int planet = levelId / Constants.LEVEL_ID_CALC_PLANET_FACTOR;
	    int level = levelId - planet*Constants.LEVEL_ID_CALC_PLANET_FACTOR - 1;

	    return GetLevel(planetSys, planet, level);
    }

    public Level GetLevel(int planetSystemNum, int planetNum, int levelNum)
    {
	    if (CheckLevelExists(planetSystemNum, planetNum, levelNum))
	    {
		    return _planetSystems[planetSystemNum].Planets[planetNum].Levels[levelNum];
	    }
	    
	    return null;
    }

    private bool CheckLevelExists(int planetSystemNum, int planetNum, int levelNum)
    {
	    return planetSystemNum < _planetSystems.Length && 
	           planetNum < _planetSystems[planetSystemNum].Planets.Count &&
	           levelNum < _planetSystems[planetSystemNum].Planets[planetNum].Levels.Count;
    }

    /// <summary>
    /// Rebuilds the whole map, replacing any earlier Level objects. Each planet gets
    /// LEVELS_COUNT_IN_PLANET levels, which stay locked unless saved progress marks them complete.
    /// </summary>
    public void HandleSavedData(ProgressData data)
    {
	    _currLevelNum = data.CurrLevelNum;
	    _currPlanetNum = data.CurrPlanetNum;
	    _currPlanetSystemNum = data.CurrPlanetSystemNum;

	    GameSettings.PlanetSystemSettings[] systemsSettings = ResourceManager.GetGameSettings().PlanetSystems;
	    _planetSystems = new PlanetSystem[systemsSettings.Length];
	    
	    for (int s = 0; s < _planetSystems.Length; s++)
	    {
		    PlanetSystem system = new PlanetSystem
		    {
			    Num = s,
			    Id = systemsSettings[s].Id,
			    Title = systemsSettings[s].Id + ".Title",
			    Planets = new List<Planet>()
		    };

		    _planetSystems[s] = system;
		    
		    for (int p = 0; p < systemsSettings[s].Planets.Length; p++)
		    {
			    Planet planet = new Planet
			    {
				    Num = p,
				    Id = systemsSettings[s].Planets[p].Id,
				    Settings = systemsSettings[s].Planets[p],
				    ParentSystem = system,
				    Levels = new List<Level>()
			    };
			    
			    system.Planets.Add(planet);
			    
			    for (int l = 0; l < Constants.LEVELS_COUNT_IN_PLANET; l++)
			    {
				    Level level = new Level
				    {
					    Id = s * Constants.LEVEL_ID_CALC_PLANETSYSTEM_FACTOR + p * Constants.LEVEL_ID_CALC_PLANET_FACTOR + l + 1,
					    Num = l,
					    ParentPlanet = planet,
					    State = State.Locked
				    };

				    LevelProgress progress = UserDataController.Instance.GetLevelProgress(level.Id);
				    if (progress != null && progress.Complete)
					    level.State = State.Complete;

				    planet.Levels.Add(level);
			    }

			    // Opens an incomplete level that follows a complete one, checking the pairs (2,1)
			    // and then (1,0). With Complete, Locked, Locked only level 1 becomes Available.
			    // The indices assume at least three levels per planet.
			    for (int l = 2; l > 0; l--)
			    {
				    if (planet.Levels[l].State != State.Complete && planet.Levels[l-1].State == State.Complete)
				    {
					    planet.Levels[l].State = State.Available;
				    }
			    }
		    }

		    // Runs after every planet of the system exists, so the previous planet's state is
		    // final. A locked planet that follows a complete one gets its first level opened.
		    for (int p = system.Planets.Count - 1; p > 0; p--)
		    {
			    if (system.Planets[p].State == State.Locked && system.Planets[p-1].State == State.Complete)
			    {
				    system.Planets[p].MakeAvailable();
			    }
		    }
	    }

	    for (int s = _planetSystems.Length - 1; s > 0; s--)
	    {
		    if (_planetSystems[s].State == State.Locked && _planetSystems[s-1].State == State.Complete)
		    {
			    _planetSystems[s].MakeAvailable();
		    }
	    }

	    // A fresh save in system 0 gets the first level of its first planet opened.
	    if (_currPlanetSystemNum == 0 && _planetSystems[0].State == State.Locked)
		    _planetSystems[0].MakeAvailable();
    }

    public LevelProgress GetCurrLevelProgress()
    {
	    return new LevelProgress()
	    {
		    Id = CurrLevelId,
		    Num = _currLevelNum,
		    Time = _currentLevelTime
	    };
    }

    public bool CanPlayCurrentLevel()
    {
	    // Compares the level id itself with PlayableLevelLimit, so the limit caps the id, not a
	    // count of levels.
	    return CurrLevelId <= ResourceManager.GetGameSettings().PlayableLevelLimit;
    }

    public void LoadLevel(int levelId)
    {
	    if (MonoSingleton<SceneLoader>.Instance.Loading)
		    return;

	    Debug.Log("LoadLevel: "+levelId);

	    _levelState = LevelStates.Loading;
	    // OnLevelSceneLoaded unsubscribes itself, so each load holds one subscription until the
	    // scene change arrives.
	    MonoSingleton<SceneLoader>.Instance.OnSceneWasChanged += OnLevelSceneLoaded;
	    MonoSingleton<SceneLoader>.Instance.LoadScene(string.Format("Level{0}", levelId));
    }
    
    public void StartLevel()
    {
	    if (_levelState == LevelStates.Playing)
		    return;

	    Debug.Log("StartLevel");

	    EventManager.TriggerEvent(new InGameEvent(InGameEvent.EventTypes.LevelStarted));
	    _levelState = LevelStates.Playing;
    }
    
    public void CompleteLevel()
    {
	    Debug.Log("CompleteLevel");
	    
	    _levelState = LevelStates.Finished;
	    
	    CurrentPlanet.Levels[_currLevelNum].State = State.Complete;

	    if (CurrLevelId == ResourceManager.GetGameSettings().PlayableLevelLimit)
		    return;
	    
	    // Finishing the last level of a planet sets the level index to 0, moves to the next planet
	    // and opens that planet's first level. Past the last system the exception is thrown after
	    // both indices have already moved.
	    _currLevelNum++;
	    if (_currLevelNum < CurrentPlanet.Levels.Count)
	    {
		    CurrentPlanet.Levels[_currLevelNum].State = State.Available;
		    return;
	    }
	    
	    _currLevelNum = 0;
	    _currPlanetNum++;
	    if (_currPlanetNum < CurrentPlanetSystem.Planets.Count)
	    {
		    CurrentPlanetSystem.Planets[_currPlanetNum].MakeAvailable();
		    return;
	    }
	    
	    _currPlanetNum = 0;
	    _currPlanetSystemNum++;
	    if (_currPlanetSystemNum < _planetSystems.Length)
	    {
		    _planetSystems[_currPlanetSystemNum].MakeAvailable();
		    return;
	    }
	    
	    throw new NotSupportedException("No more planets for playing!");
	    
    }

    public void RestartLevel()
    {
	    Debug.Log("RestartLevel");

	    // Setting Finished first keeps the Playing guard in StartLevel from skipping the restart.
	    _levelState = LevelStates.Finished;
	    LoadLevel(CurrLevelId);
	    StartLevel();
    }
    
    public void ExitLevel()
    {
	    Debug.Log("ExitLevel");

	    _levelState = LevelStates.Finished;
    }

    private void OnLevelSceneLoaded()
    {
	    MonoSingleton<SceneLoader>.Instance.OnSceneWasChanged -= OnLevelSceneLoaded;
	    
	    // Only Loading moves to Loaded. The event is raised in every case, and GameController
	    // reapplies boosters on it.
	    if (_levelState == LevelStates.Loading)
		    _levelState = LevelStates.Loaded;
	    
	    EventManager.TriggerEvent(new GameEvent("levelLoaded"));
    }

    public enum LevelStates
    {
	    Loading, Loaded, Playing, Paused, Finished
    }
    
    public enum State
    {
	    Locked, Available, Complete
    }
    
		public class Level
		{
			public int Num;
			public int Id;
			public State State;
			
			public Planet ParentPlanet;
		}
		
		public class Planet
		{
			public int Num;
			public string Id;
			public string Title;
			public GameSettings.PlanetSettings Settings;
			public List<Level> Levels;
			
			public State State
			{
				get
				{
					// A planet is Locked while its first level is locked and Complete once its
					// last level is complete; otherwise it is Available. For example, Complete,
					// Available, Locked gives Available.
					if (Levels.Count == 0 || Levels[0].State == State.Locked)
						return State.Locked;
					else if (Levels[Levels.Count - 1].State != State.Complete)
						return State.Available;
					else
						return State.Complete;    
				}
			}

			public PlanetSystem ParentSystem;

			public void MakeAvailable()
			{
				if(Levels[0].State == State.Locked)
					Levels[0].State = State.Available;
			}
		}
		
		public class PlanetSystem
		{
			public int Num;
			public string Id;
			public string Title;
			public List<Planet> Planets;
			
			public State State
			{
				get
				{
					// Applies the same rule one step up, using the states of the first and last
					// planet.
					if (Planets.Count == 0 || Planets[0].State == State.Locked)
						return State.Locked;
					else if (Planets[Planets.Count - 1].State != State.Complete)
						return State.Available;
					else
						return State.Complete;    
				}
			}

			public void MakeAvailable()
			{
				if(Planets[0].State == State.Locked)
					Planets[0].MakeAvailable();
			}
		}
}
