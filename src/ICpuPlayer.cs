namespace PointGame
{
	public interface ICpuPlayer					//Interface for AI 
	{
		/// <summary>
		/// Each computer player picks its next move from the board passed in.
		/// </summary>
		lVector Play(cBoard GameBoard);
	}
}
