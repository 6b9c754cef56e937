using UnityEngine;

//汎用定数

public class MasterConstString : ScriptableObject
{
    [System.Serializable]
    public class Detail
    {
        public int       ID;
        public string    str;
    }

    public Detail[] Details;

}//end class
