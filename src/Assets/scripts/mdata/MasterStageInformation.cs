using UnityEngine;

public class MasterStageInformation : ScriptableObject
{
    [System.Serializable]
    public class Detail
    {
        public int Id;
        public string Name;
        public string DescriptionShort;
        public string DescriptionLong;
    }

    public Detail[] Details;

    public Detail FindID(int id)
    {
        for (int i = 0, imax = Details.Length; i < imax; ++i)
        {
            if (Details[i].Id == id)
            {
                return Details[i];
            }
        }
        return null;
    }
}
