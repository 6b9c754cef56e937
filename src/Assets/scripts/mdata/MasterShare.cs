using UnityEngine;

public class MasterShare : ScriptableObject
{
    [System.Serializable]
    public class Detail
    {
        public int id;
        public string text;
    }

    public Detail[] details;
}
