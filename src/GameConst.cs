/*
 * Collects string constants shared by the battle code: names and tags used in collision checks,
 * enemy ids and sound effect names. Each value must match exactly the tag, id or sound name it is
 * compared against elsewhere. Otherwise those checks and lookups silently stop matching.
 */
using UnityEngine;

public class GameConst
{
    //Mỗi khi thêm hằng  số phải thêm tên vào đây động bộ Sound Manager.
    //Không xóa hằng số của file Init này.

    public const string NAME_ENEMY_ONE_HIT = "EnemyOneHit";

    /// <summary>
    /// These are compared as tags. ProtectHitDame reacts to BulletFire and EnemyBullet, and calls
    /// Explosion only for EnemyBullet.
    /// </summary>
    public const string PLAYER_BULLET = "PlayerBullet";
    public const string ENEMY_BULLET_FIRE = "BulletFire";
    public const string ENENMY_BULLET = "EnemyBullet";

    /// <summary>
    /// Enemy is the tag that ProtectEvade and ProtectHitDame check before reading EnemyHitDame.
    /// </summary>
    public const string NAME_ENEMY = "Enemy";
    public const string NAME_ENEMY_SUB = "EnemySub";
    public const string NAME_PLAYER = "Player";

    // Tag
    public const string TAG_DEFAULT = "Default"; //Ko bi off neu ben ngoai camera
    public const string TAG_ITEM = "Item"; //Cho nhat Boom
    public const string TAG_ITEMCHECK = "ItemCheck"; //Cho bang vol1
    public const string TAG_DEADZONE = "DeadZone"; //Ko bi off neu ben ngoai camera

    /// <summary>
    /// ProtectEvade dodges enemies whose EnemyBehavior.id equals this string. The comparison is an
    /// exact, case-sensitive string match.
    /// </summary>
    public const string ID_ENEMY_ROCKET = "Rocket"; //Dan auto than tim
    public const string ID_ENEMY_TRAP_BOMB = "Trap_Bomb"; //Dan theo keo Player


    #region Sound

    /// <summary>
    /// Sounds are referred to by these strings. Sfx_Warning_Rocket_Beep has a value with a space in
    /// it, so that constant's name and its string differ.
    /// </summary>
    public const string Sfx_Behit = "Sfx_Behit";
    public const string Sfx_Boss_battleship = "Sfx_Boss_battleship";
    public const string Sfx_Chap1_boss = "Sfx_Chap1_boss";
    public const string Sfx_Chap2_boss = "Sfx_Chap2_boss";
    public const string Sfx_Chap3_boss = "Sfx_Chap3_boss";
    public const string Sfx_Explode_Boss = "Sfx_Explode_Boss";
    public const string Sfx_Explode_Small = "Sfx_Explode_Small";
    public const string Sfx_explosion_large = "Sfx_explosion_large";
    public const string Sfx_explosion_middle_boss = "Sfx_explosion_middle_boss";
    public const string Sfx_explosion_normal = "Sfx_explosion_normal";
    public const string Sfx_explosion_small = "Sfx_explosion_small";
    public const string Sfx_GotStar = "Sfx_GotStar";
    public const string Sfx_LaserEnemy = "Sfx_LaserEnemy";
    public const string Sfx_PhaoCaoXa = "Sfx_PhaoCaoXa";
    public const string Sfx_Pickup_items = "Sfx_Pickup_items";
    public const string Sfx_PickUp_PowerUp = "Sfx_PickUp_PowerUp";
    public const string Sfx_Tank_Explode = "Sfx_Tank_Explode";
    public const string Sfx_Warning_Rocket_Beep = "Sfx_Warning_Rocket Beep";
    public const string UiFx_menu_popup = "UiFx_menu_popup";
    public const string UiFx_menu_popup_close = "UiFx_menu_popup_close";
    public const string UiSfx_cancel = "UiSfx_cancel";
    public const string UiSfx_chuyen_control = "UiSfx_chuyen_control";
    public const string UiSfx_Click = "UiSfx_Click";
    public const string UiSfx_click_chon_mode = "UiSfx_click_chon_mode";
    public const string UiSfx_EndBoss = "UiSfx_EndBoss";
    public const string UiSfx_event_buy = "UiSfx_event_buy";
    public const string UiSfx_event_buy2 = "UiSfx_event_buy2";
    public const string UiSfx_Failed = "UiSfx_Failed";
    public const string UiSfx_Failed_idle = "UiSfx_Failed_idle";
    public const string UiSfx_game_victory = "UiSfx_game_victory";
    public const string UiSfx_Gotiteam = "UiSfx_Gotiteam";
    public const string UiSfx_guild_checkin = "UiSfx_guild_checkin";
    public const string UiSfx_Medal_Summary = "UiSfx_Medal_Summary";
    public const string UiSfx_Victory = "UiSfx_Victory";
    public const string Sfx_Lighting = "Sfx_Lighting";
    #endregion
}
