// Hand values of the three-card games above the plain points 0..9: Ảnh (three face cards), Liêng (a run), Sáp (trips).
public class TK
{
	public const int P_ANH = 1000;
	public const int P_LIENG = 2000;
	public const int P_SAP = 3000;
}
