using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
	/** Base class for starting video capture with FFMpeg. */
	 public abstract class StartVideoCaptureCommand : VideoCaptureCommand
	{
		/** Full path to FFMpeg. */
		public string ffmpeg = "";

		/** If true, overwrite the output file if it already exists. */
		public bool overwrite = true;

		/** The framerate of the video. */
		public int framerate = 60;

		/** Capture the screen from this point, starting at the (0, 0) position of the Unity window. */
		public Vector2Int position = Vector2Int.zero;

		/** If true, capture audio. */
		public bool audio = true;

		/** FFMpeg audio codec. */
		public string audio_codec = "aac";

		/** FFMpeg video codec. */
		public string video_codec = "h264";

		/** The encoding preset, which represents a tradeoff between speed and file size. */
		public string preset = "ultrafast";

		/** 0 = lossless, 51 = minimal quality. */
		public int qp = 1;

		/** The pixel format of the video (how colors are represented). */
		public string pixel_format = "yuv420p";

		/** Overrides all other video capture properties. Don't include the command itself, only the arguments. */
		public string override_args = "";

		/** Full path to the output video file. */
		public string output_path;

		/** If true, log the command line arguments that were used. */
		public bool log_args;

		protected abstract bool IsCorrectPlatform();
		protected abstract List<string> GetArgs();
		protected abstract string GetDefaultFfmpegPath();

		/// <summary>
		/// On a wrong platform the command still completes, after logging an error, and no process
		/// is started.
		/// </summary>
		public sealed override void Do()
		{
			if (!IsCorrectPlatform())
			{
				SendLogMessages.LogError("Incorrect platform: " + Application.platform, this.GetType());
				isDone = true;
				return;
			}

			// Use the default path to FFMpeg.
			if (ffmpeg == "")
				ffmpeg = GetDefaultFfmpegPath();

			// Create the directory if it doesn't exist.
			var dir = Path.GetDirectoryName(output_path);
			// Missing parent folders of output_path are created before ffmpeg tries to write
			// there.
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);

			string args;
			// override_args replaces everything, including -y, -pix_fmt and the output path. It
			// must therefore name the output file itself.
			if (override_args != "")
				args = override_args;
			else
			{
				// Output options are appended after the platform's input arguments, and the output
				// path goes last.
				var argList = GetArgs();
				if (overwrite)
					argList.Add("-y");
				argList.Add("-pix_fmt");
				argList.Add(pixel_format);
				// The path is quoted so it survives the space-joined argument string even if it
				// contains spaces.
				argList.Add("\"" + output_path + "\"");
				args = string.Join(" ", argList);
			}

			if (log_args)
				SendLogMessages.Log(args, this.GetType());

			Singleton<VideoCaptureManager>.Instance.StartProcess(ffmpeg, args);
			isDone = true;
		}

		protected void AddFramerateArgs(ref List<string> args)
		{
			args.Add("-framerate");
			args.Add(framerate.ToString());
		}

		protected void AddVideoCodecArgs(ref List<string> args)
		{
			args.Add("-c:v");
			args.Add(video_codec);
			// -qp and -preset are only added for codec names containing "264". Any other codec
			// gets just -c:v.
			if (video_codec.Contains("264"))
			{
				args.Add("-qp");
				args.Add(qp.ToString());
				args.Add("-preset");
				args.Add(preset);
			}
		}

		protected void AddAudioCodecArgs(ref List<string> args)
		{
			args.Add("-c:a");
			args.Add(audio_codec);
			args.Add("-ac");
			// Audio is always encoded as two channels.
			args.Add("2");
		}
	}

	 public class StartVideoCaptureLinux : StartVideoCaptureCommand
	{
		/** The name of the audio monitor device. */
		public string audio_device = "alsa_output.pci-0000_00_1f.3.analog-stereo.monitor";

		/** The first number in the display ID (e.g. [0].0) */
		public int display;

		/** The second number in the display ID (e.g. [:0.0]). */
		public int screen;

		protected override List<string> GetArgs()
		{
			var args = new List<string>();

			// The audio input is listed before the video input, so pulse becomes input 0 and
			// x11grab input 1.
			if (audio)
			{
				args.Add("-f");
				args.Add("pulse");
				args.Add("-i");
				args.Add(audio_device);
				AddAudioCodecArgs(ref args);
			}

			args.Add("-video_size");
			// The capture size is the Unity window size, not the desktop size.
			args.Add(Screen.width.ToString() + "x" + Screen.height.ToString());
			AddFramerateArgs(ref args);
			args.Add("-f");
			args.Add("x11grab");
			args.Add("-i");
			// Builds the x11grab input as ":display.screen+x,y". For example, display 0, screen 0
			// and position (10, 20) give ":0.0+10,20".
			args.Add(":" + display.ToString() + "." + screen.ToString() + "+" + position.x.ToString() + "," + position.y.ToString());
			AddVideoCodecArgs(ref args);

			return args;
		}

		protected override bool IsCorrectPlatform()
		{ return Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.LinuxEditor; }

		protected override string GetDefaultFfmpegPath()
		{ return "/usr/bin/ffmpeg"; }
	}

	/** OSX and Editor version using avfoundation. */
	 public class StartVideoCaptureOsx : StartVideoCaptureCommand
	{
		/** The index of the audio device. */
		public int audio_device = 0;

		/** The index of the video device. */
		public int video_device = 1;

		/** The capture area size is the screen size multiplied by this scalar. */
		public int size_scale_factor = 2;

		/** The capture area position is the (x, y) position multiplied by this scalar. */
		public int position_scale_factor = 2;

		protected override List<string> GetArgs()
		{
			var args = new List<string>();

			// Specify the video format.
			args.Add("-f");
			args.Add("avfoundation");

			// Capture the audio and video devices.
			args.Add("-i");
			// The avfoundation input is "video:audio". "none" in the audio slot captures video
			// only.
			if (audio)
				args.Add("\"" + video_device.ToString() + ":" + audio_device.ToString() + "\"");
			else
				args.Add("\"" + video_device.ToString() + ":none\"");

			// Allow the program to capture video at a lower framerate. Otherwise the audio can lag a bit.
			args.Add("-vsync");
			args.Add("0");

			// Set the framerate.
			AddFramerateArgs(ref args);

			// Set the position and size of the capture area.
			args.Add("-filter:v");
			// The crop is width:height:x:y, each multiplied by its factor. A 1280x720 window at
			// (100, 50) with both factors 2 gives crop=2560:1440:200:100.
			args.Add("\"crop=" + (Screen.width * size_scale_factor).ToString() +
			         ":" + (Screen.height * size_scale_factor).ToString() +
			         ":" + (position.x * position_scale_factor).ToString() +
			         ":" + (position.y * position_scale_factor).ToString() + "\"");

			// Set the video and audio codecs.
			AddVideoCodecArgs(ref args);
			// Here the audio codec follows the video codec, because audio is part of the single
			// avfoundation input.
			if (audio)
				AddAudioCodecArgs(ref args);

			return args;
		}

		protected override bool IsCorrectPlatform()
		{ return Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor; }

		protected override string GetDefaultFfmpegPath()
		{ return "/usr/local/bin/ffmpeg"; }
	}

	 public class StartVideoCaptureWindows : StartVideoCaptureCommand
	{
		/** The name of the audio capture device. */
		public string audio_device = "";

		/** If true, include the mouse cursor in the video. */
		public bool draw_mouse = false;

		/** The size of the audio buffer. To determine what number works, use trial and error. */
		public int audio_buffer_size = 5;

		protected override List<string> GetArgs()
		{
			var args = new List<string>();

			if (audio)
			{
				args.Add("-audio_buffer_size");
				args.Add(audio_buffer_size.ToString());
				args.Add("-f");
				args.Add("dshow");
				args.Add("-i");
				// The device name is quoted so names with spaces survive the space-joined argument
				// string.
				args.Add("audio=\"" + audio_device + "\"");
				AddAudioCodecArgs(ref args);
			}

			args.Add("-f");
			args.Add("gdigrab");
			args.Add("-draw_mouse");
			// gdigrab expects 1 or 0 rather than a boolean.
			args.Add(draw_mouse ? "1" : "0");
			AddFramerateArgs(ref args);
			args.Add("-offset_x");
			args.Add(position.x.ToString());
			args.Add("-offset_y");
			args.Add(position.y.ToString());
			args.Add("-video_size");
			args.Add(Screen.width.ToString() + "x" + Screen.height.ToString());
			args.Add("-i");
			args.Add("desktop");
			AddVideoCodecArgs(ref args);

			return args;
		}

		protected override bool IsCorrectPlatform()
		{
			return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor;
		}

		/// <summary>
		/// Relies on ffmpeg being found through the search path.
		/// </summary>
		protected override string GetDefaultFfmpegPath()
		{ return "ffmpeg"; }
	}

	/** Stop capturing video, if capture was started. */
	 public class StopVideoCapture : VideoCaptureCommand
	{
		public override void Do()
		{
			Singleton<VideoCaptureManager>.Instance.StopProcess();
			isDone = true;
		}
	}

	 /// <summary>
	 /// Shared base for the start and stop capture commands.
	 /// </summary>
	 public abstract class VideoCaptureCommand : Command
	{
	}
}
