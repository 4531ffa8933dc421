using UnityEngine;
using System.Collections;

//đây là lớp trừu tượng, public để chỗ khác kế thừa
//abstract để class kế thừa tự hiện thực phương thức
//monobehaviour là do phải kế thừa để add vào object
public abstract class AbstractPanel : MonoBehaviour {

    //delegate
    public delegate void Callback();

    //đây là thời gian panel di chuyển cho tất cả lớp kế thừa của nó
    protected float m_time_move = 1;

    //đây là hàm trừu tượng, lớp con phải hiện thực phương thức
    //isActivePanel trả true nếu panel kế thừa đang hiện
    public abstract bool isActivePanel();

    //show panel cho panel kế thừa ẩn
	public abstract void ShowPanel();

    //hide panel cho panel kế thừa đang hiện
	public abstract void HidePanel();

    //đây là hàm di chuyển panel
    protected IEnumerator MovePanel(Vector3 pos_start, //panel bắt đầu với vị trí nào?
        Vector3 pos_move, //panel tới với vị trí nào?
        Transform panel, //biến nào được di chuyển?
        Callback callback = null // làm gì khi panel kế thừa đã di chuyển xong
        ) {

        //HÀM TỰ DỊCH BẢN THÂN NÓ
        float ElapsedTime = 0, //nội suy thời gian qua, bắt đầu bằng 0s
            TotalTime = m_time_move; //panel kế thừa chạy trong 1s

        //mỗi 1 frame kiểm tra điều kiện
        while (ElapsedTime < TotalTime) {
            ElapsedTime += Time.deltaTime;
		    panel.localPosition = Vector3.Lerp(pos_start, pos_move, ElapsedTime / TotalTime);
            yield return null;
        }

        //nếu delegate khác null thì thực hiện delegate
        if (callback != null) {
            callback();
        }
    }
}
