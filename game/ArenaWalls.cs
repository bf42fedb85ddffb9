// The walls that close one room of the arena; open tells whether the room is open to the floor
[System.Serializable]
public class ArenaWalls
{
	public SecretDoorInfo[] walls;
	public bool open = false;
}
