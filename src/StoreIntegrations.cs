/*
 * Instantiates amazonGameCirclePrefab on Init only when the store type is Amazon; the other store
 * types do nothing here.
 */
using UnityEngine;
using RenleDex;

public class StoreIntegrations : MonoBehaviour {

	public GameObject amazonGameCirclePrefab;

	public void Init()
	{
		switch(TTConfig.storeType){
			case StoreType.Amazon:
                Instantiate(amazonGameCirclePrefab);
				break;
			case StoreType.GooglePlay:
				break;
			case StoreType.Apple:
				break;
		}
    }
}
