/*
 * Cycles scene objects tagged anim_1, anim_2 and anim_3 as frames. Every TimePerLayer seconds one
 * tagged group is shown and the previously shown group hidden, looping forever. The tag lookup
 * happens once, when the coroutine starts, so objects added later are not animated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LayerAnimation : MonoBehaviour {

    private int curr_pos = 0;
    /// <summary>
    /// Starts at 1, so the first step hides group 1, which is already hidden, while showing group
    /// 0. After that the order is show 1 hide 0, show 2 hide 1, show 0 hide 2.
    /// </summary>
    private int last_pos = 1;

    public float TimePerLayer = 0.5f; //в секундах

    List<GameObject[]> layer_list = new  List<GameObject[]>();

	// Use this for initialization
	void Start () {
        StartCoroutine(AnimateRoutine());
    }

    IEnumerator AnimateRoutine() {

        layer_list.Add(GameObject.FindGameObjectsWithTag("anim_1"));
        layer_list.Add(GameObject.FindGameObjectsWithTag("anim_2"));
        layer_list.Add(GameObject.FindGameObjectsWithTag("anim_3"));

        foreach (GameObject[] layer in layer_list) {
            foreach (GameObject object_in_array in layer) {
                object_in_array.SetActive(false);
            }
        }
        
        while (true)
        {
            foreach (GameObject object_in_array in layer_list[curr_pos])
            {
                object_in_array.SetActive(true);
            }

            foreach (GameObject object_in_array in layer_list[last_pos])
            {
                object_in_array.SetActive(false);
            }

            last_pos = curr_pos;
            curr_pos++;
            if (curr_pos >= layer_list.Count)
            {
                curr_pos = 0;
            }
            yield return new WaitForSeconds(TimePerLayer);
        }
    }
}
