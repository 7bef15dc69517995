/*
 * Fills and clears a fixed set of ranking rows, each made of a profile texture, a name label and a
 * score label. SetRanginkInfo takes a zero-based row index, while GetRankInfo takes a one-based
 * rank.
 */
using UnityEngine;
using System;
public class HighScoreWindow : MonoBehaviour 
{
	[Serializable]
	public class RankingInfo
	{
		public UITexture	profileImage;
		public UILabel		nameLabel;
		public UILabel		scoreLabel;
	}
	
	public RankingInfo[] rankingInfos;
	public LocalHighscore localHighScore;

	public void SetRanginkInfo( int rank, Texture2D image, string name, string score )
	{
		// Indexes outside the array are ignored, and a null image keeps the texture already shown.
		if ( rank < rankingInfos.Length && rank >= 0  )
		{
			if ( image != null )
			{
				rankingInfos[rank].profileImage.mainTexture = image;
			}
			
			if ( rankingInfos[rank].nameLabel != null )
			{
				rankingInfos[rank].nameLabel.text = name;
			}
			
			if ( rankingInfos[rank].scoreLabel != null )
			{
				rankingInfos[rank].scoreLabel.text = score;
			}
		}
	}
	
	public void ClearRangingInfo()
	{
		for ( int i = 0; i < rankingInfos.Length; ++i )
		{
			// Empty array entries are skipped.
			if ( rankingInfos[i] == null ) continue;
			
			if ( rankingInfos[i].profileImage != null )
			{
				rankingInfos[i].profileImage.mainTexture = null;
			}
			
			if ( rankingInfos[i].nameLabel != null )
			{
				rankingInfos[i].nameLabel.text = string.Empty;
			}
			
			if ( rankingInfos[i].scoreLabel != null )
			{
				rankingInfos[i].scoreLabel.text = string.Empty;
			}
		}
	}

	public RankingInfo GetRankInfo( int rank )
	{
		// Rank 1 maps to rankingInfos[0]; rank 0, negative ranks and anything above Length return
		// null.
		if ( rank <= 0 || rank > rankingInfos.Length )
		{
			return null;
		}
		
		return rankingInfos[rank - 1];
	}
}
