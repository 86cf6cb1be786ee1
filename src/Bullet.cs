/*
 * A projectile that moves in a straight line each physics step once SetBullet has set it up, and
 * that handles trigger hits according to the tag of the object hit. SetBullet picks power, speed,
 * drop and firing sound from a weapon number, builds a constant velocity, scales the mesh and
 * finally sets start. A hit on a player, an Aiget target or untagged geometry plays a sound, then
 * parks the bullet under the transform passed as bg, hides it and zeroes its velocity. A Sword hit
 * mirrors the horizontal velocity instead, and the bullet keeps flying.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
  [HideInInspector]
  public float Speed = 30;
  /// <summary>
  /// Velocity in units per second, fixed by SetBullet and changed afterwards only by a Sword
  /// reflection.
  /// </summary>
  Vector3 vel;
  Transform destroy;
  /// <summary>
  /// Gate for both movement and hit handling; SetBullet sets it last, and a hit clears it.
  /// </summary>
  public bool start;
  [HideInInspector]
  public int Power = 2;
  public float Down = 0.7f;
  AudioSource AS;
  /// <summary>
  /// Shooter id compared against Player_Controller.PID and GameManager.MyID; negative values take
  /// the non-player paths below.
  /// </summary>
  int owner;
  string ownername;

  void Awake() {
    AS = GetComponent<AudioSource>();
  }

  void FixedUpdate() {
    if (start) {
      // With a 0.02 s physics step, a speed of 35 advances about 0.7 units per step.
      transform.position = transform.position + vel * Time.fixedDeltaTime;
    }
  }

  public void OnTriggerEnter(Collider coll) {
    if (start) {
      if (coll.transform.tag.Equals("Player")) {
        Player_Controller PC = coll.transform.GetComponent<Player_Controller>();
        // The shooter's own body is ignored, and the bullet stays active.
        if (PC.PID == owner) {
          return;
        }
        if (AS.isPlaying) {
          AS.Stop();
        }
        AS.clip = SoundManager.SM.Impact;
        AS.Play();
        // Only the client that owns the hit player applies damage, and only while that player is
        // alive; other clients just hear the impact.
        if (PC.GetComponent<PhotonView>().isMine && PC.Alive) {
          if (AS.isPlaying) {
            AS.Stop();
          }
          PC.GM.HPHitm(Power);
          PC.hptime = 12;
          if (PC.HP <= 0) {
            if (owner == -1) {
              PC.dead(owner, ownername);
            }
            else {
              // Finds the killer by matching owner against instantiationData[0] of each child
              // under PM, and passes element 1 as the name; if nothing matches, dead is not
              // called.
              for (int i = 0; i < GameManager.GM.PM.childCount; i++) {
                PhotonView pv = GameManager.GM.PM.GetChild(i).GetComponent<PhotonView>();
                if ((int)pv.instantiationData[0] == owner) {
                  PC.dead((int)pv.instantiationData[0], (string)pv.instantiationData[1]);
                }
              }
            }
          }
        }
      }
      else if (coll.transform.tag.Equals("Aiget")) {
        GameManager GM = GameObject.Find("GameManager").GetComponent<GameManager>();
          // A player-owned shot is processed only on the shooter's client; negative owners go on.
          if (GM.MyID != owner && owner >= 0) {
            return;
          }
        Ai AI = coll.transform.parent.GetComponent<Ai>();
        if (!AI.Alive) {
          return;
        }
        object[] data = { Power, owner };
        // Non-player shots are applied directly by the master client; the shooter's client sends
        // player shots to the master client as an RPC with Power then owner.
        if (owner < 0) {
          if (PhotonNetwork.isMasterClient) {
            AI.shot(data);
          }
        }
        else if (GM.MyID == owner) {
          AI.pv.RPC("shot", PhotonTargets.MasterClient, data);
        }
        if (AS.isPlaying) {
          AS.Stop();
        }
        AS.clip = SoundManager.SM.Impact;
        AS.Play();
      }
      else if (coll.transform.tag.Equals("Untagged")) {
        if (AS.isPlaying) {
          AS.Stop();
        }
        AS.clip = SoundManager.SM.Bullet_dirt;
        AS.Play();
      }
      else if (coll.transform.tag.Equals("Sword")) {
        // Negates x and z and keeps y: (30, -0.7, 10) becomes (-30, -0.7, -10). The return keeps
        // the bullet active.
        vel = new Vector3(vel.x * -1, vel.y, vel.z * -1);
        return;
      }
      else {
        return;
      }
      // The bullet is deactivated and parked rather than destroyed.
      transform.parent = destroy;
      start = false;
      GetComponent<MeshRenderer>().enabled = false;
      vel = Vector3.zero;
    }
  }

  public void SetBullet(int Wepon, Transform bg, int o,int b, string s) {
    SetBullet(Wepon, bg, o, b, s, 1f);
  }

  public void SetBullet(int Wepon, Transform bg, int o, int b, string s, float scale) {
    // Reuses the bullet's current position and rotation.
    SetBullet(Wepon, bg, o, transform.position, transform.rotation, b, s, 1f);

  }

  public void SetBullet(int Wepon, Transform bg, int o, Vector3 pos, Quaternion rot, int b, string s, float scale) {
    ownername = s;
    owner = o;
    destroy = bg;
    transform.position = pos;
    transform.rotation = rot;
    GetComponent<MeshRenderer>().enabled = true;
    // Covers a call that arrives before Awake has cached the AudioSource.
    if (AS == null) {
      AS = GetComponent<AudioSource>();
    }
    // A number with no branch here, such as 8, keeps the previous Power, Speed and Down and plays
    // no new sound.
    if (Wepon == 1) { //반바
      Power = 3;
      Speed = 35f;
      Down = 0.6f;
      AS.clip = SoundManager.SM.W1;
      AS.Play();
    }
    else if (Wepon == 2) { //공 엄청 짧은사거리
      Power = 2;
      Speed = 36;
      Down = 0.7f;
      AS.clip = SoundManager.SM.W2;
      AS.Play();
    }
    else if (Wepon == 3) { //캐논
      Power = 2;
      Speed = 38f;
      Down = 0.7f;
      AS.clip = SoundManager.SM.W3;
      AS.Play();
    }
    else if (Wepon == 4) { //쉴드 2
      Power = 4;
      Speed = 52f;
      Down = 0.8f;
      AS.clip = SoundManager.SM.W4;
      AS.Play();
    }
    else if (Wepon == 5) { //레이져 엄청김
      Power = 11;
      Speed = 85;
      Down = 0.5f;
      AS.clip = SoundManager.SM.W5;
      AS.Play();
    }
    else if (Wepon == 6) { //베레 소총
      Power = 2;
      Speed = 50;
      Down = 2.1f;
      AS.clip = SoundManager.SM.W6;
      AS.Play();
    }
    else if (Wepon == 7) { //샷건
      Power = 17;
      Speed = 40;
      Down = 0.0f;
      AS.clip = SoundManager.SM.W7;
      AS.Play();
    }
    else if (Wepon == 9) { //misslieBullet;
      Power = 5;
      Speed = 60;
      Down = 2.0f;
      AS.clip = SoundManager.SM.W9;
      AS.Play();
    }
    else if (Wepon == 10) {
      Power = 9;
      Speed = 70f;
      Down = 0.7f;
      AS.clip = SoundManager.SM.W10;
      AS.Play();
    }
    // Weapon 3 adds a sideways term along right of b - 2: b=1 gives -1, b=2 gives 0, b=3 gives +1.
    // Weapon 1, for example, gives forward*35 + (0, -0.6, 0).
    if (Wepon == 3) {
      vel = (transform.forward * Speed) + new Vector3(0, -Down, 0) + (transform.right * (b - 2));
    }
    else {
      vel = (transform.forward * Speed) + new Vector3(0, -Down, 0);
    }
    if (Wepon == 7) {
      // Weapon 7 (Power 17, scale 1): x and y are 0.3 + 17/30 ≈ 0.87 and z is 0.3 + 17/12 ≈ 1.72.
      float size = (0.3f + Power / 30f) * scale;
      transform.localScale = new Vector3(size, size, (0.3f + Power / 12f) * scale);
    }
    else if (Wepon == 6) {
      float size = 0.3f + Power / 8f;
      transform.localScale = new Vector3(size, size, size);
    }
    else {
      // Weapon 5 (Power 11): 0.3 + 11/8 = 1.675. Weapon 6 above uses Power alone, with no scale
      // factor.
      float size = (0.3f + Power / 8f) * scale;
      transform.localScale = new Vector3(size, size, size);
    }
    start = true;
  }
}
