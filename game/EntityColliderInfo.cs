/*
 * Routes selection from a child collider to the parent's EntityInfo.
 */
using UnityEngine;



[System.Serializable]

public class EntityColliderInfo : ObjectInfo {



 public override bool OnObjectSelected(bool selectTarget){

  GameObject entityObject = transform.parent.gameObject;

  EntityInfo info = entityObject.GetComponent(typeof(EntityInfo)) as EntityInfo;

  // Needs an EntityInfo on the parent; otherwise info is null and this call throws.
  return info.OnObjectSelected(selectTarget);

 }



 public virtual EntityInfo GetEntityInfo(){

  GameObject entityObject = transform.parent.gameObject;

  return entityObject.GetComponent(typeof(EntityInfo)) as EntityInfo;

 }



}
