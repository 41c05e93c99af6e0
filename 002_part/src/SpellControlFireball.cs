using UnityEngine;

public static class SpellControlFireball{
	public static void Create(GameObject _fireballPrefab, DataPackFireball dataPackFireball){
		GameObject fireballGO = GameObject.Instantiate(_fireballPrefab, dataPackFireball.Origin, _fireballPrefab.transform.rotation) as GameObject;
		Fireball fireball = fireballGO.GetComponent<Fireball>();
		if(fireball == null){
			return;
		}
		fireball.DataPackFireball = dataPackFireball;
		fireball.Initialize();
	}
}
