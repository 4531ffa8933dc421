using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AITurretScript : MonoBehaviour {
	AbstractGunScript[] m_guns_script;
	Transform m_turret;
	float m_buff_time_target;
	TurretSateEnum m_turret_state;

	PlayerStatsScript m_target_player;
	TestCameraVisible m_test_camera_visible;

	enum TurretSateEnum {
		FIND_TARGET,
		ATTACK_TARGET,
	};

	public float m_RotateTurretSpeed = 100;
	public float m_time_find_target = 1, m_radius_find_player = 8;
	List<PlayerStatsScript> m_players = new List<PlayerStatsScript>();

	void Awake() {
		m_test_camera_visible = transform.Find("body").GetComponent<TestCameraVisible>();
    }

	void Start() {
		m_buff_time_target = m_time_find_target;
		m_turret = transform.Find("turret");
		m_guns_script = m_turret.Find("gun").GetComponentsInChildren<AbstractGunScript>();

		GameObject[] players = null;
		players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject p in players) {
			PlayerStatsScript ps = p.GetComponent<PlayerStatsScript>();
			if(ps){
				m_players.Add(ps);
			}
		}
		if(m_time_find_target <= 0.5f){
			m_time_find_target = 0.5f;
		}
	}

	void OnEnable(){
		//if tank not have script TestCameraVisible?
		if(m_test_camera_visible == null){
			StartCoroutine(find_target(m_time_find_target));
		}
		else{
			m_test_camera_visible.DelegateStateVisibleChanged += state_visible_changed;
		}
	}

	void OnDisable(){
		m_turret_state = TurretSateEnum.FIND_TARGET;
		if(m_test_camera_visible == null){
			StopAllCoroutines();
		}
		else{
			m_test_camera_visible.DelegateStateVisibleChanged  -= state_visible_changed;
		}
	}

	void Update(){
		switch (m_turret_state) {
		case TurretSateEnum.FIND_TARGET:
			break;
		case TurretSateEnum.ATTACK_TARGET:
			attack_target();
			break;
		}
	}
	void attack_target(){
		if(m_target_player == null)
			return;
		
		Vector3 player_position = m_target_player.transform.position;
		
		float target_angle = Vector2.Angle(Vector2.up, player_position - m_turret.position);
		float aim_error = Vector2.Angle(m_turret.up, player_position - m_turret.position);
		
		if(Mathf.Abs(aim_error) > 0.5f){
			m_turret.rotation = Quaternion.RotateTowards(
									/*từ cái hiện tại*/m_turret.rotation,
									/*tới 1 vector cho trước*/Quaternion.Euler(0, 0, (m_turret.position.x < player_position.x) ? -target_angle : target_angle),
									/*xoay tới 1 tốc độ cho trước*/m_RotateTurretSpeed * Time.deltaTime);
		}
		
		if(Mathf.Abs(aim_error) < 5){
			for(int i = 0; i < m_guns_script.Length; ++i){
				m_guns_script[i].Shoot();
			}
		}
	}

	void state_visible_changed(TestCameraVisible.StateVisible s){
		//if tank in unactive?
		if (!gameObject.activeSelf) {
			return;
		}
		switch (s) {
		case TestCameraVisible.StateVisible.ENTER:
			m_time_find_target = m_buff_time_target;
			StopAllCoroutines();
			StartCoroutine(find_target_2(m_time_find_target));
			break;
		case TestCameraVisible.StateVisible.EXIT:
			m_turret_state = TurretSateEnum.FIND_TARGET;
			StopAllCoroutines();
			break;
		}
	}

	IEnumerator find_target(float time){
		yield return new WaitForSeconds(time);
		m_turret_state = TurretSateEnum.FIND_TARGET;
		m_target_player = null;
		m_time_find_target = m_buff_time_target;
		//find target
		//create layermask
		int layerMask = (1 << LayerMask.NameToLayer("Water")) | 
			(1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("OnlyPlayer"));
		layerMask = ~layerMask;
		//giải thích layermask: https://docs.unity3d.com/ScriptReference/LayerMask.html
		foreach(PlayerStatsScript p in m_players.ToArray()){
			if(p == null){
				m_players.Remove(p);
				continue;
			}
			float dis = Vector2.Distance(transform.position, p.transform.position);
			//vùng radius bắn player
			if(dis <= m_radius_find_player){
				RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, 
				                                                     (p.transform.position - transform.position).normalized,
				                                                     m_radius_find_player,
				                                                     layerMask
				                                                     );
				//bien kiem tra trên đường bắn có object nào khác không
				bool can_attack = true;
				foreach(RaycastHit2D r in hits){
					//nếu là trigger thì bỏ qua
					if(r.collider.isTrigger){
						continue;
					}
					//nếu trúng mình thì cũng bỏ qua
					if(r.transform.gameObject == gameObject)
						continue;
					//nếu trúng vật thể khác, và vật thể đó gần hơn vật thể người chơi thì dừng 
					if(r.transform.gameObject != p.gameObject && dis > r.distance){
						can_attack = false;
						break;
					}
				}
				//tấn công người chơi
				if(can_attack){
					m_turret_state = TurretSateEnum.ATTACK_TARGET;
					m_target_player = p;
					m_time_find_target = m_buff_time_target + 3;
					break;
				}
			}
		}
		StartCoroutine(find_target(m_time_find_target));
	}

	IEnumerator find_target_2(float time){
		yield return new WaitForSeconds(time);
		m_turret_state = TurretSateEnum.FIND_TARGET;
		m_target_player = null;
		m_time_find_target = m_buff_time_target;
		//find target
		//create layermask
		int layerMask = (1 << LayerMask.NameToLayer("Water")) | 
			(1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("OnlyPlayer"));
		layerMask = ~layerMask;
		//giải thích layermask: https://docs.unity3d.com/ScriptReference/LayerMask.html
		foreach(PlayerStatsScript p in m_players.ToArray()){
			if(p == null){
				m_players.Remove(p);
				continue;
			}
			float dis = Vector2.Distance(transform.position, p.transform.position);
			RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position,
			                                                     (p.transform.position - transform.position).normalized,
			                                                     dis,
			                                                     layerMask
			                                                     );
			//bien kiem tra trên đường bắn có object nào khác không
			bool can_attack = true;
			foreach(RaycastHit2D r in hits){
				//nếu là trigger thì bỏ qua
				if(r.collider.isTrigger){
					continue;
				}
				//nếu trúng mình thì cũng bỏ qua
				if(r.transform.gameObject == gameObject)
					continue;
				//nếu trúng vật thể khác, và vật thể đó gần hơn vật thể người chơi thì dừng 
				if(r.transform.gameObject != p.gameObject && dis > r.distance){
					can_attack = false;
					break;
				}
			}
			//tấn công người chơi
			if(can_attack){
				m_turret_state = TurretSateEnum.ATTACK_TARGET;
				m_target_player = p;
				m_time_find_target = m_buff_time_target + 3;
				break;
			}
		}
		StartCoroutine(find_target_2(m_time_find_target));
	}

	void OnDrawGizmosSelected(){}
}
