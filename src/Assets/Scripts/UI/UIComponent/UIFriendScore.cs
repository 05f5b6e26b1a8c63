/*
 * Fills a scrollable score grid with one row per player, reusing pooled UIFBScorePanel rows and
 * creating more from a prefab when needed. When the local social user is signed in, it loads
 * leaderboard scores and then the friend list in nested callbacks, keeps the local user plus every
 * friend that has a score, sorts the rows by score and writes them into the rows. When the user is
 * not signed in, it shows one row built from the locally stored best score. Initialize must run
 * first, because it finds the grid and creates the pool that the other methods use.
 */
using System.Collections.Generic;
using PelbeLor.Library.Unity;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class UIFriendScore : UIBase
{
	//----- params -----
	class FriendScoreData
	{
		public string userId;
		/// <summary>
		/// Rank as received. The sorted friends path replaces it with the row's position, so this
		/// value is shown only when a single row is displayed.
		/// </summary>
		public int userRank;
		public string userName;
		public int userScore;
		public Texture userImage;

		public FriendScoreData( string mUserID, int mUserRank, string mUserName, string mUserScore, Texture mUserImage )
		{
			userId = mUserID;
			userRank = mUserRank;
			userName = mUserName;
			// AllowThousands accepts group separators in the current culture, so "12,345" becomes
			// 12345. Text with any other non-digit characters throws FormatException.
			userScore = int.Parse( mUserScore, System.Globalization.NumberStyles.AllowThousands );
			userImage = mUserImage;
		}
	}

	/// <summary>
	/// Row pool: row i shows entry i. The pool only grows, and rows past the current data are
	/// deactivated instead of destroyed.
	/// </summary>
	public List<UIFBScorePanel>	m_uiFBScorePanelList;
	private RectTransform		m_gridPanelRect;
	public Color[]				BackPanelColor;
	private Text				m_textTitle;

	//----- method -----
	public UIFriendScore() : base() {}

	public override void Initialize()
	{
		m_popUp = new UIPopUp( gameObject, UIPopUp.OnEscapDown.Close, Close );
		// The grid is later reparented into a caller's ScrollRect, so it is found once here and
		// then reached only through this reference.
		m_gridPanelRect = transform.Find( "BackPanel/ItemBackPanel/MaskBack/GridPanel" ).GetComponent<RectTransform>();
		m_textTitle = transform.Find( "BackPanel/Title" ).GetComponent<Text>();
		m_textTitle.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString( "ui.facebook.highscore.title" );
		m_textTitle.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont( "ui.facebook.highscore.title" );
		m_uiFBScorePanelList = new List<UIFBScorePanel>();
	}

	public override void Open()
	{
		base.Open();
	}

	public override void Close()
	{
		base.Close();
	}

	/// <summary>
	/// Reparents the grid, shows it, then fills it. In the signed-in case the rows are filled
	/// asynchronously, after this call has returned.
	/// </summary>
	public void LoadDataOpenGridPanel( Transform gridParent, bool isScoreMode = true )
	{
		SetGridPanelParent( gridParent );
		SetActiveGridPanel( true );
		SetFriendPanelItem( isScoreMode );
	}

	public void SetGridPanelParent( Transform parent )
	{
		m_gridPanelRect.SetParent( parent );
		// The parent must carry a ScrollRect, because the grid becomes its scroll content.
		parent.GetComponent<ScrollRect>().content = m_gridPanelRect;
	}

	public void SetActiveGridPanel( bool isActive )
	{
		m_gridPanelRect.gameObject.SetActive( isActive );
	}

	public void SetFriendPanelItem( bool isScore )
	{
		if( Social.localUser.authenticated )
		{
			// Both lists are captured by the callbacks below and filled only when the score and
			// friend loads complete.
			List<IScore> scoreList = new List<IScore>();
			List<FriendScoreData> friendsList = new List<FriendScoreData>();
			Social.LoadScores( "YOUR_LEADERBOARD_ID", ( IScore[] list ) =>
			{
				// A null score array is logged and treated as empty, which leads to the fallback
				// entry for the local user below.
				if( list == null )
				{
					Debug.LogError( "ISCORE[] NULL" );
				}
				else
				{
					scoreList.AddRange( list );
				}

				IScore userScore = scoreList.Find( ( a ) => a.userID == Social.localUser.id );

				if( userScore == null )
				{
					Debug.LogError( "userScore NULL" );
				}

				if( userScore != null )
				{
					friendsList.Add( new FriendScoreData( userScore.userID, userScore.rank, Social.localUser.userName, userScore.formattedValue, Social.localUser.image ) );
				}
				else
				{
					// Fallback row when the leaderboard has no entry for the local user: rank 1,
					// the stored best score and no picture.
					friendsList.Add( new FriendScoreData( Social.localUser.id, 1, Social.localUser.userName, TMonoSingleton<UserManager>.Instance.GetBestScore.ToString(), null ) );
				}

				// Friends are requested only after the scores arrive, so the friend loop can match
				// profiles against scoreList.
				Social.localUser.LoadFriends( ( suc ) =>
				{
					if( suc == true )
					{
						if( Social.localUser.friends != null && Social.localUser.friends.Length > 0 )
						{
							for( int i = 0; i < Social.localUser.friends.Length; ++i )
							{
								IUserProfile profile = Social.localUser.friends[ i ];
								// Friends with no score on this leaderboard get no row.
								IScore element = scoreList.Find( ( a ) => a.userID == profile.id );

								if( element != null )
								{
									friendsList.Add( new FriendScoreData( element.userID, element.rank, profile.userName, element.formattedValue, profile.image ) );
								}
							}
						}

						// Highest score first. Scores 300, 500 and 100 become 500, 300, 100 and
						// are shown with ranks 1, 2 and 3 from i + 1.
						friendsList.Sort( ( dat1, dat2 ) =>
						{
							return dat2.userScore.CompareTo( dat1.userScore );
						} );

						for( int i = 0; i < friendsList.Count; ++i )
						{
							// Adds one pooled row for each entry past the current pool size and
							// initializes it once, when it is created.
							if( i >= m_uiFBScorePanelList.Count )
							{
								addFriendPanelList();
								m_uiFBScorePanelList[ i ].Initialize();
							}

							m_uiFBScorePanelList[ i ].gameObject.SetActive( true );
							m_uiFBScorePanelList[ i ].SetInitValues( friendsList[ i ].userId, i + 1, friendsList[ i ].userName, friendsList[ i ].userScore,
																	 null != friendsList[ i ].userImage ? friendsList[ i ].userImage : null, true );
						}

						// Hides rows left over from a longer earlier list.
						for( int i = friendsList.Count; i < m_uiFBScorePanelList.Count; ++i )
						{
							m_uiFBScorePanelList[ i ].gameObject.SetActive( false );
						}
					}
					else
					{
						// If loading friends fails, friendsList holds only the local user's entry,
						// so only row 0 is shown, with that entry's own rank.
						friendsList.Sort( ( dat1, dat2 ) =>
						{
							return dat1.userScore.CompareTo( dat2.userScore );
						} );

						if( m_uiFBScorePanelList.Count > 0 )
						{
							for( int i = 0; i < m_uiFBScorePanelList.Count; ++i )
							{
								m_uiFBScorePanelList[ i ].gameObject.SetActive( i == 0 );
								m_uiFBScorePanelList[ 0 ].SetInitValues( friendsList[ 0 ].userId, friendsList[ 0 ].userRank, friendsList[ 0 ].userName, friendsList[ 0 ].userScore,
																		 null != friendsList[ 0 ].userImage ? friendsList[ 0 ].userImage : null, true );
							}
						}
						else
						{
							addFriendPanelList();
							m_uiFBScorePanelList[ 0 ].Initialize();
							m_uiFBScorePanelList[ 0 ].SetInitValues( friendsList[ 0 ].userId, friendsList[ 0 ].userRank, friendsList[ 0 ].userName, friendsList[ 0 ].userScore,
																		null != friendsList[ 0 ].userImage ? friendsList[ 0 ].userImage : null, true );
						}
					}
				} );
			} );
		}
		else
		{
			// Not signed in: a single row labelled "User", with rank 1 and the stored best score.
			FriendScoreData myScoreData = new FriendScoreData( "User", 1, "User", TMonoSingleton<UserManager>.Instance.GetBestScore.ToString(), null );

			if( m_uiFBScorePanelList.Count > 0 )
			{
				for( int i = 0; i < m_uiFBScorePanelList.Count; ++i )
				{
					if( i == 0 )
					{
						m_uiFBScorePanelList[ i ].gameObject.SetActive( true );
						m_uiFBScorePanelList[ i ].SetInitValues( myScoreData.userId, myScoreData.userRank, myScoreData.userName, myScoreData.userScore,
																 null != myScoreData.userImage ? myScoreData.userImage : null, true );
					}
					else
					{
						m_uiFBScorePanelList[ i ].gameObject.SetActive( false );
					}
				}
			}
			else
			{
				addFriendPanelList();
				m_uiFBScorePanelList[ 0 ].Initialize();
				m_uiFBScorePanelList[ 0 ].SetInitValues( myScoreData.userId, myScoreData.userRank, myScoreData.userName, myScoreData.userScore,
														null != myScoreData.userImage ? myScoreData.userImage : null, true );
			}
		}
	}

	/// <summary>
	/// Instantiates the row prefab under the grid and appends it to the pool. The caller then
	/// initializes it through its index.
	/// </summary>
	private void addFriendPanelList()
	{
		GameObject item = Object.Instantiate( TMonoSingleton<ResourceManager>.Instance.Load<GameObject>( "Prefabs/UIFBScorePanel" ) );
		item.transform.SetParent( m_gridPanelRect );
		// Resets the row's scale after SetParent, which by default keeps the world transform and
		// can leave the row scaled to match the canvas.
		item.transform.localScale = Vector3.one;
		m_uiFBScorePanelList.Add( item.GetComponent<UIFBScorePanel>() );
	}
}
