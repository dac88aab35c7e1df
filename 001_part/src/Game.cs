using System;

[Serializable]
public enum CollectibleType : int {
	None,
	powerCell, 
	Rockets, 
}
[Serializable]
public enum GateState : int {
	open, 
	closing, 
	closed, 
	opening
}
[Serializable]
public enum MusicType : int {
	menu, 
	exploration, 
	battle, 
	home
}
[Serializable]
public enum Position : int {
	/// <summary>
	/// The square the object is currently in.
	/// </summary>
	inside, //внутри стат квадрата
	near, //за границей стат квадрата, но все же внутри динамического квадрата
	space //в пространстве за границами обоих квадратов
}
[Serializable]
public enum RadarType : int {
	collectible, 
	objective, 
	nav, 
	satellite, 
	fighter, 
	bomber, 
	corvette, 
	frigate, 
	transporter, 
	cargo, 
	shuttle, 
	gravitor, 
	destroyer, 
	drednougth, 
	cruiser, 
	spaceStation, 
	portal, // ворота для перелета из квадрата в квадрат
	/// <summary>
	/// Count of radar types, used for sizing; new types go before it.
	/// </summary>
	num
}
[Serializable]
public enum ShipFlyState : int {
	none, //ничего не делает, летит прямо
	toPoint, //летит на точку без коллизий
	turn, //поворачивает
	avoidCollision, //обходит препятсвие
	free, //свободно, целей нет, сражается
	back, 
	backward, 
	forward
}
[Serializable]
public enum Weapon : int {
	plasmaCannon, 
	rocketLauncher, 
	laserCannon, 
	/// <summary>
	/// none and all are not real weapons, so they sit after the three cannon types; their int
	/// values 3 and 4 depend on this order.
	/// </summary>
	none, 
	all
}
[Serializable]
public enum WeaponIssuer : int {
	none, 
	player, 
	ally, 
	enemy
}
[Serializable]
public enum eConditionSign : int {
	Equals, 
	NotEqual, 
	GreaterThan, 
	LessThan
}
[Serializable]
public enum eCustomPlatform : int {
	any, 
	windows, 
	android, 
	editor
}
[Serializable]
public enum eFXType : int {
	explMissile, 
	explFighter, 
	explDreadgnougt, 
	explGravitor, 
	explCorvette, 
	explRocket, 
	explRocketLong, 
	explDPart, 
	/// <summary>
	/// Count of effect types; new effects go before it.
	/// </summary>
	num
}
[Serializable]
public enum eGameModes : int {
	none, 
	story, 
	spacebattle
}
[Serializable]
public enum eMissileType : int {
	green, 
	greenBig, 
	pRed, 
	pRocket, 
	pBlue, 
	blueDouble, 
	greenDouble, 
	pRedDouble, 
	pRedBig, 
	plasma, 
	/// <summary>
	/// Count of missile types; new types go before it.
	/// </summary>
	num
}
[Serializable]
public enum eParty : int {
	none, 
	friend, 
	enemy, 
	all
}
[Serializable]
public enum ePilotVoiceType : int {
	recrute, 
	attack, 
	kill, 
	death, 
	hit, 
	positive, 
	other
}
[Serializable]
public enum eQuadType : int {
	objective, //цель , миссия состоит простой активации цели
	destroy, //надо все уничтожить
	protect, //надо охраная цели
	/// <summary>
	/// Count of quad types; it is not a real type.
	/// </summary>
	num
}
[Serializable]
public enum eSpaceBattleAction : int {
	callFunction, 
	spawnSquadron, 
	createObject, 
	startTimeCounter, 
	stopTimeCounter, 
	showConsole, 
	squadronSize, 
	assignRndCargoHolder, 
	cargoJob, //кинуть груз, вернуть оригинальный груз, кинуть новый
	setObjectActive, 
	/// <summary>
	/// Leave the sector by jumping.
	/// </summary>
	jumpOut, //выпрыгать
	setAtEnemyPosition, //нужно для появление новой цели на позиции другой 
	voicePlay
}
[Serializable]
public enum eSpaceBattleCondition : int {
	scriptStart, 
	timePlaying, //праметры - сколько секунд должно быть пройденно
	enemyCount, 
	squadronCount, 
	objectiveCount, 
	consoleVisible, 
	protectedHP, 
	waitSeconds, 
	actionResult, 
	random01, //parametr - number to equal 
	distance, 
	anyCargoInactive, //останался ли неактивные каругза борту
	addMsg, //дождаться появление сообщений тчат
	/// <summary>
	/// Waits until the spawned ship is alive.
	/// </summary>
	spawnedShipAlive
}
[Serializable]
public enum eSpaceBattleType : int {
	protectStation, 
	collectCrates
}
[Serializable]
public enum eVoiceHull : int {
	none, 
	Fighter_Destroyed, 
	Bomber_Destroyed, 
	Cruiser_Destroyed, 
	Corvette_Destroyed, 
	Drone_Destroyed, 
	Friendly_ship_Destroyed, 
	Satellite_destroyed, 
	Target_destroyed, 
	Battlecruiser_destroyed, 
	Battleship_destroyed, 
	Carrier_destroyed, 
	Dreadnought_destroyed,
	Enemy_Down,
	Enemy_Destroyed, 
}
[Serializable]
public enum eVoiceSquadron : int {
	none, 
	Enemies_incomming, 
	Enemy_approach, 
	Enemy_spotted, 
	Fighter_ahead, 
	Bomber_ahead, 
	Drone_ahead, 
	Corvette_ahead, 
	Destroyer_ahead, 
	Dreadnought_ahead, 
	Battlecruiser_ahead, 
	Cruiser_ahead, 
	Battleship_ahead, 
	Carrier_ahead, 
	Spaceship_ahead
}
[Serializable]
public enum hullType : int {
	/// <summary>
	/// Values are stored as ints, so inserting or reordering members changes the meaning of saved
	/// data.
	/// </summary>
	Turret, 	
	Engine, 	
	Fighter, 	
	Station, 	
	Satellite, 	
	Reactor, 	
	Corvette, 	
	Drone, 	
	Bomber, 	
	HeavyFighter, 	
	HeavyBomber, 	
	Shuttle, 	
	Objective, 
	Cruiser, 	
	Destroyer, 
	Transporter, 	
	GravityGenerator, 
	Frigate, 
	Gravitor, 	
	Dreadnought, 
	Cargo, 	
	OrbitalCannon, 
}
