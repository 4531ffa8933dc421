/*
 * Spawns pooled floating text labels on a canvas in response to Messenger events, one key per
 * color: TxN white, TxR red, TxG green and TxGL gold. HealthStats sends TxN with each damage
 * amount. Every handler shifts the position a little sideways, spawns the preloaded text prefab
 * and sets its string and color.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerTextRender : MonoBehaviour {

    public Canvas m_canvas;

    private Text m_text;

    void OnEnable() {
        Messenger<Vector3, string>.AddListener("TxN", add_normal_text);
        Messenger<Vector3, string>.AddListener("TxR", add_red_text);
        Messenger<Vector3, string>.AddListener("TxG", add_green_text);
        Messenger<Vector3, string>.AddListener("TxGL", add_gold_text);
    }

    void OnDisable() {
        Messenger<Vector3, string>.RemoveListener("TxN", add_normal_text);
        Messenger<Vector3, string>.RemoveListener("TxR", add_red_text);
        Messenger<Vector3, string>.RemoveListener("TxG", add_green_text);
        Messenger<Vector3, string>.RemoveListener("TxGL", add_gold_text);
    }

    void Awake() {
        // If the prefab is missing, m_text stays null and no pool is prepared.
        var prefab = Resources.Load<GameObject>("Prefabs/Common/TextNormal");
        if (prefab == null) {
            return;
        }

        m_text = prefab.GetComponent<Text>();

        // Fifteen labels are created ahead of time under the canvas, so bursts of hits do not
        // instantiate new ones.
        SimplePool.Preload(m_canvas.gameObject, prefab.gameObject, 15);
    }

    // Use this for initialization
	void Start () {
    }

    public void add_normal_text(Vector3 pos, string text)
    {
        shift_pos_x(ref pos);

        // Labels take the manager's rotation, not the sender's.
        var obj = SimplePool.Spawn(m_text.gameObject, pos, transform.rotation);
        var text_mesh = obj.transform.GetComponent<Text>();
        text_mesh.text = text;
        text_mesh.color = Color.white;
    }

    public void add_red_text(Vector3 pos, string text)
    {
        shift_pos_x(ref pos);

        var obj = SimplePool.Spawn(m_text.gameObject, pos, transform.rotation);
        var text_mesh = obj.transform.GetComponent<Text>();
        text_mesh.text = text;
        text_mesh.color = Color.red;
    }
    public void add_green_text(Vector3 pos, string text)
    {
        shift_pos_x(ref pos);

        var obj = SimplePool.Spawn(m_text.gameObject, pos, transform.rotation);
        var text_mesh = obj.transform.GetComponent<Text>();
        text_mesh.text = text;
        text_mesh.color = Color.green;
    }

    public void add_gold_text(Vector3 pos, string text)
    {
        shift_pos_x(ref pos);

        var obj = SimplePool.Spawn(m_text.gameObject, pos, transform.rotation);
        var text_mesh = obj.transform.GetComponent<Text>();
        text_mesh.text = text;
        // Red at full, green at 243 of 255 and blue at zero, giving a gold tone.
        text_mesh.color = new Color(255.0f / 255.0f, 243.0f / 255.0f, 0 / 255.0f);
    }

    void shift_pos_x(ref Vector3 pos)
    {
        // Integer Random.Range excludes its upper bound, so the offset is -3..2 divided by 5,
        // which is -0.6 to 0.4 units, along x only.
        pos.x += Random.Range(-3, 3) / 5.0f;
    }

}
