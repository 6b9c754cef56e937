using UnityEngine;

public class MasterTips : ScriptableObject
{
    [System.Serializable]
    public class Detail
    {
        public int id;
        public string text;
    }

    public Detail[] details;
}
