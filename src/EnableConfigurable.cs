/*
 * On click, sets isConfigOn to enableConfig on every non-null entry of configurables.
 */
using UnityEngine;

public class EnableConfigurable : MonoBehaviour {
	public bool enableConfig;
	public Configurable[] configurables;
	
	void OnClick()
	{
		for(int i=0;i<configurables.Length;++i)
		{
			if(configurables[i] != null)
			{
				configurables[i].isConfigOn = enableConfig;
			}
		}
	}
}
