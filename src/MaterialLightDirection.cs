/*
 * Runs in the editor as well as in play, writing the negated forward direction of
 * SunDirectionTransform into the material's lpSunVector every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialLightDirection : MonoBehaviour {

	public Material TargetMatirial;
	public Transform SunDirectionTransform;
	// Update is called once per frame
	public void Update () {
		if(TargetMatirial != null && SunDirectionTransform != null){
			TargetMatirial.SetVector("lpSunVector", -new Vector4(SunDirectionTransform.forward.x,SunDirectionTransform.forward.y,SunDirectionTransform.forward.z));
		}
	}
}
