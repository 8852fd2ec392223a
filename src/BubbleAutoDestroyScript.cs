using UnityEngine;
using System.Collections;

public class BubbleAutoDestroyScript : MonoBehaviour {

	bool isBubbleUp = false;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// 检查子节点的数量，若子节点已经删除到0，则删除泡泡本身。这里使用立即删除的方法
		if (this.gameObject.transform.childCount == 0) {
			DestroyImmediate(this.gameObject);
		}
	}

	public IEnumerator startBubble(){
		isBubbleUp = true;
		yield return new WaitForSeconds (0.2f);
		// 初始化为极小的时候，再让其变大。并设置为可见
		this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		// 遍历，显示子节点
		for(int i = 0; i < this.gameObject.transform.childCount; i ++) {
			this.gameObject.transform.GetChild(i).active = true;
		}

	}

}
