public class Poker : System.IComparable<Poker>{
    public int  idx;
	private string tag;
	private int num = 0;

	public Poker(string aTag, int aNum)
	{
		tag = aTag;
		num = aNum;
	}
	
	public string getTag()
	{
		return tag;
	}
	
	public void setTag(string aTag)
	{
		tag = aTag;
	}
	
	public int getNum()
	{
		return num;
	}
	
	public void setNum(int aNum)
	{
		num = aNum;
	}
	
	/// <summary>
	/// Orders by descending num: a higher num sorts first. Equal num with a different tag still
	/// returns -1, so such pairs never compare as equal.
	/// </summary>
	public int CompareTo(Poker obj)
	{
		if (this.tag == obj.tag && this.num == obj.num)
        {
            return 0;
        }
		else if (this.num < obj.num)
        {
            return 1;
        }
		else
        {
            return -1;
        }
	}


}
