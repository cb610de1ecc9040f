/*
 * Runs a tank enemy whose HP setter handles death, drops and the health bar, plus actions for the
 * wheel animation and gun angle. HP changes are ignored while State still has its default value.
 */
using PathologicalGames;
using SkyGameKit;
using UniRx;
using UnityEngine;
using DarkTonic.MasterAudio;

public class Tank : EnemyEx {
    public override long CurrentHP {
        get => _currentHP;
        set {
            _currentHP = value;
            if (State != default(EnemyState)) {
                // When HP reaches zero or below, the bar is hidden, the burn effect spawns, Die
                // runs, the tank kill counter goes up, then money and the event ring drop if their
                // flags allow.
                if (_currentHP <= 0) {
                    if (BarHp != null) {
                        BarHp.SetActive(false);
                    }
                    if (BurnObject != null) {
                        Fu.SpawnExplosion(BurnObject, this.transform.position, this.transform.rotation);
                    }
                    Die();

                    GameStatistic.Instance.enemyTankKilledNumber++;
                    if (!GameStatistic.Instance.isStopDropMoney) {
                        DropMoney();
                    }
                    if (GameStatistic.Instance.isOpenEventNoel) {
                        DropRing();
                    }
                } else {
                    if (ProgessHp != null) {
                        // The float cast avoids integer division, e.g. 50 of 200 HP scales the bar
                        // to 0.25.
                        ProgessHp.transform.localScale = new Vector3((float)CurrentHP / startHP, ProgessHp.transform.localScale.y, ProgessHp.transform.localScale.z);
                    }

                    if (BarHp != null) {
                        BarHp.SetActive(true);
                    }
                }
            }
        }
    }

    public GameObject BurnObject;
    Vector2 lasPosTank;
    const string Idle = "TankIdle";
    const string Run = "Run";

    [EnemyAction]
    public void SetAnimationWheel() {
        if (anim != null) {
            // The check runs every frame until HP reaches zero or the tank goes inactive, and
            // AddTo ends the subscription when this component is destroyed.
            Observable.EveryUpdate().TakeWhile(x => CurrentHP > 0 && gameObject.activeInHierarchy == true).Subscribe(x => {
                // Any change in x since the last frame plays Run, and otherwise Idle plays.
                if (transform.position.x - lasPosTank.x != 0) {
                    anim.Play(Run);
                } else {
                    anim.Play(Idle);
                }
                lasPosTank = transform.position;
            }).AddTo(this);
        }
    }

    [EnemyAction]
    public void SetAngleGun(int angle) {
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }

    public void PlaySoundShootPhaoCaoXa() {
        MasterAudio.PlaySound("Sfx_PhaoCaoXa");
    }
}
