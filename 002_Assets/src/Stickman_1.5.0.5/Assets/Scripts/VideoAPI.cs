/*
 * Instance facade that adds and removes handlers on VideoImP's static show, close and equipment
 * delegates, which VideoImP invokes.
 */
using System;
using Client.ClientPvp;
using Common;
using Elvizo;
using Client.UI;

public class VideoAPI : AbsBehaviour<VideoAPI>
{
	public VideoAPI()
	{

	}

	//添加关闭视频的事件
	public void AddCloseVideoEvent(Action videoevent)
	{
			// The same handler added twice runs twice per invocation, and each -= removes only one
			// copy.
			VideoImP.closevideoEvent +=videoevent;
			
	}
	//删除关闭视频的事件
	public void RemoveCloseVideoEvent(Action videoevent)
	{
		VideoImP.closevideoEvent -= videoevent;
		
	}

		public void AddShowVideoEvent(Action videoevent)
	{
		VideoImP.showvideoEvent +=videoevent;

	}
	//删除打开视频的事件
	public void RemoveShowVideoEvent(Action videoevent)
	{
		VideoImP.showvideoEvent -= videoevent;
		
	}

		//添加当前装备
	public void AddGetEquieEvent(Action videoevent)
	{
		VideoImP.getTimeEquieEvent +=videoevent;
	}
	//删除当前装备
	public void RemoveGetEquieEvent(Action videoevent)
	{
		VideoImP.getTimeEquieEvent -= videoevent;

	}

}
