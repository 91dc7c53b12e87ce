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
	/// Orders by descending num: a higher num sorts first. Equal num orders by tag, so two cards
	/// never both sort first.
	/// </summary>
	public int CompareTo(Poker obj)
	{
		if (this.tag == obj.tag && this.num == obj.num)
        {
            return 0;
        }
		else if (this.num < obj.num || this.num == obj.num && string.CompareOrdinal(this.tag, obj.tag) > 0)
        {
            return 1;
        }
		else
        {
            return -1;
        }
	}


}
