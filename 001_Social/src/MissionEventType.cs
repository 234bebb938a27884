/// <summary>
/// What happened in a level, as told to the held missions through MissionManager.Event.
/// </summary>
public enum MissionEventType
{
    BARREL_EXPLODE,
    COLLECT_CRATE,
    DESTROY_MISSILE_CANNON,
    DESTROY_SAWBLADE,
    NEUTRALIZE_SEAGULL,
    PASS_LEVEL,
    PERSON_BURN,
    PERSON_CLEANSED,
    PERSON_DAMAGE,
    PERSON_GRAB,
    PERSON_SAVE,
    PLAYER_DEATH,
    SEAGULL_ATTACK_SURVIVED,
    SOMERSAULT,
    START_LEVEL,
    SURVIVE_MISSILE_HIT,
    TRAVERSE_HARD_ROUTE
}
