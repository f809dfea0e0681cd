/*
 * Turns a multiline text box into a console-style command line. The text is kept as a fixed part
 * (earlier output and prompts) followed by the command being typed. KeyDown records whether Return
 * was pressed. The TextChanged that follows then does one of three things: it closes the command,
 * appending the prompt and raising CommandChanged; it keeps Command in step with the typed tail;
 * or it puts back a fixed part the user altered. AppendText and the Prompt setter write output
 * into the fixed part, and MT_AppendText reaches AppendText from another thread through Invoke.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LControl
{
	/// <summary>
	/// 命令行文本框
	/// </summary>
	public class CommandTextBox : System.Windows.Forms.UserControl
	{
		#region Variables
        /// <summary>
        /// 用于记录句柄
        /// </summary>
        private IntPtr MT_Handle;

		private delegate void MT_AppendTextDelegate(string s);

		//存储命令
		private Queue Args;

		//标记回车是否被按下
		private Boolean KeyEnter;

		//用于比较是否是用户输入了命令或删除了用户手动删除了命令行文本
		private string ptext;

		//记录命令
		private string _Command;
		//标记是否需要自动把文本指针移动到文本的最后
		private Boolean HandleTextChanged;
		//提示符
		private string _Prompt;
		#endregion

        /// <summary>
        /// 用户输入命令并回车后发生
        /// </summary>
        public System.EventHandler CommandChanged;

        /// <summary>
        /// Bound to AppendText in the constructor. MT_AppendText hands it to Invoke so the append
        /// runs on the control's own thread.
        /// </summary>
        private MT_AppendTextDelegate MT_AppendTextDele;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem Menu_Clear;
        private System.Windows.Forms.ToolStripMenuItem Menu_Copy;
        private System.Windows.Forms.ToolStripMenuItem Menu_Cut;
        private System.Windows.Forms.ToolStripMenuItem Menu_Paste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		
		/// <summary>
		/// 构造函数
		/// </summary>
		public CommandTextBox()
		{
			InitializeComponent();

			Args = new Queue();
			CommandChanged = null;
			
			_Prompt = "";
			textBox.Text = "";
			ptext = "";
			_Command = "";
			HandleTextChanged = true;
			// KeyDown is wired here, while TextChanged is wired in InitializeComponent. A Return
			// press reaches KeyDown before the TextChanged caused by the newline it inserts.
			textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);

            MT_AppendTextDele += new MT_AppendTextDelegate(AppendText);
		}

        /// <summary>
        /// 处理键盘按键
        /// </summary>
		private void textBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				// Any other key clears the mark, so later typing or pasting is not taken for
				// Enter. The next handled TextChanged also clears it.
				KeyEnter = true;
			}	
			else
			{
				KeyEnter = false;
			}
		}

		/// <summary>
		/// The box is kept as ptext (output and prompts, fixed) followed by _Command (what the user
		/// is typing). Every programmatic Text change must clear HandleTextChanged first. The one
		/// TextChanged it raises is then skipped and the flag is re-armed. Setting the same text
		/// raises no TextChanged, so the flag is then left set.
		/// </summary>
		private void textBox_TextChanged(object sender, System.EventArgs e)
		{
			//if text auto changed do nothing else handle text changed
			//防止被自动填写文本框递归调用，而TextBox被动态修改以后是肯定会发生TextChanged事件的，这是一个关键                   
			if (HandleTextChanged)
			{
				if (KeyEnter)
				{
					KeyEnter = false;
					
					//记录前缀
					ptext  = textBox.Text + _Prompt;
					//文本被修改的方式必须被指定，从而避免函数被递归调用
					HandleTextChanged = (_Prompt == "");
					textBox.Text = textBox.Text + _Prompt;

					//光标移至最后
					textBox.SelectionStart = textBox.Text.Length;
					
                    //发送命令
                    if (CommandChanged != null)
                    {
                        // Handlers run before _Command is cleared, so Command still returns the
                        // line as it stood before Return was pressed, without the newline that
                        // Return added.
                        CommandChanged(this, new EventArgs());
                    }

                    _Command = "";
				}
                //判断是否用户对TextBox有删除提示符及滚动条的行为，如果有，则补充删除的提示符及滚动条
				else if((string.Compare(ptext,0,textBox.Text,0,ptext.Length) == 0))										//判断是否用户输入了命令
				{
					// Example: ptext "> " and text "> dir" give Command "dir". Text shorter than
					// ptext fails the comparison and goes to the restore branch.
					_Command = textBox.Text.Substring(ptext.Length);
				}
				else 
				{
					//文本被修改的方式必须被指定，从而避免函数被递归调用
					HandleTextChanged = false;
					// Reached when the fixed part was altered, e.g. by Backspace into the prompt
					// or by Cut over earlier output. The last known command is put back after it,
					// which drops that edit.
					textBox.Text = ptext + _Command;

					//光标移至最后
					textBox.SelectionStart = textBox.Text.Length;
				}
			}
			else
			{
				// Consumes the skip for one programmatic change and re-arms the handler for the
				// next user edit.
				HandleTextChanged = true;
			}

			//滚动到最后
			textBox.ScrollToCaret();
		}

        /// <summary>
        /// 命令提示符
        /// </summary>
		public string Prompt
		{
			get
			{
				return _Prompt;
			}
			set
			{
				_Prompt = value;
                // Starts a new line. AppendText adds the new prompt after it, so the new prompt
                // shows at once.
                AppendText("\r\n");
			}
		}

		#region Method

        /// <summary>
        /// 可在其他线程中调用的AppendText
        /// </summary>
        public void MT_AppendText(string text)
        {
            object[] objs = { text };
            // Invoke needs the control's handle to exist, and it waits until AppendText has run on
            // the UI thread.
            this.Invoke(MT_AppendTextDele, objs);
        }

		/// <summary>
		/// 添加文本到文本框末尾
		/// </summary>
		//THIS FUNC MUST INVOKE WITHIN SAME THREAD 布局线程有关，在布局线程中完成，可以消除布局线程与父窗口线程的冲突
		public void AppendText(string Text)
		{
			HandleTextChanged = (Text + Prompt == "");
			// The output goes in before the command being typed, which stays at the end. Inside a
			// CommandChanged handler the entered line is already part of ptext and is not repeated.
			textBox.Text = textBox.Text.Insert(ptext.Length, Text + Prompt);
			// Example: ptext "> ", command "dir", prompt "> ", AppendText("ok\r\n") gives text ">
			// ok\r\n> dir" and ptext "> ok\r\n> ".
			ptext = ptext + Text + Prompt;
			textBox.SelectionStart = textBox.Text.Length;
			textBox.ScrollToCaret();
		}

		/// <summary>
		/// 获取用户输入的命令
		/// </summary>
		public string Command
		{
			get
			{
				return _Command;
			}
		}
		#endregion

        private void Menu_Clear_Click(object sender, System.EventArgs e)
        {
            ptext = _Prompt;
            _Command = "";
            // Assigning the same text raises no TextChanged, so the flag stays set when the box
            // already holds only the prompt.
            HandleTextChanged = (textBox.Text == _Prompt);
            textBox.Text = _Prompt;
            textBox.SelectionStart = textBox.Text.Length;
        }

        private void Menu_Copy_Click(object sender, System.EventArgs e)
        {
            textBox.Copy();
        }

        private void Menu_Cut_Click(object sender, System.EventArgs e)
        {
            textBox.Cut();
        }

        private void Menu_Paste_Click(object sender, System.EventArgs e)
        {
            string text = Clipboard.GetText();
            if (string.IsNullOrEmpty(text))
            {
                // Empty or non-text clipboard content is pasted as it is.
                textBox.Paste();
                return;
            }
            // Line breaks become spaces for this paste, so a multi-line clipboard fills the
            // command as one line. The original text is put back afterwards.
            Clipboard.SetText(text.Replace('\r', ' ').Replace('\n', ' '));
            textBox.Paste();
            Clipboard.SetText(text);
        }

        private void CommandTextBox_Load(object sender, System.EventArgs e)
        {
            MT_Handle = this.Handle;
        }
		
		#region Component Designer generated code
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandTextBox));
            this.textBox = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Menu_Clear = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Copy = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Cut = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Paste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.AcceptsReturn = true;
            this.textBox.ContextMenuStrip = this.contextMenuStrip1;
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox.Size = new System.Drawing.Size(422, 259);
            this.textBox.TabIndex = 0;
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Copy,
            this.Menu_Cut,
            this.Menu_Paste,
            this.toolStripSeparator1,
            this.Menu_Clear});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(119, 98);
            // 
            // Menu_Clear
            // 
            this.Menu_Clear.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Clear.Image")));
            this.Menu_Clear.ImageTransparentColor = System.Drawing.Color.White;
            this.Menu_Clear.Name = "Menu_Clear";
            this.Menu_Clear.Size = new System.Drawing.Size(152, 22);
            this.Menu_Clear.Text = "全部清除";
            this.Menu_Clear.Click += new System.EventHandler(this.Menu_Clear_Click);
            // 
            // Menu_Copy
            // 
            this.Menu_Copy.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Copy.Image")));
            this.Menu_Copy.ImageTransparentColor = System.Drawing.Color.White;
            this.Menu_Copy.Name = "Menu_Copy";
            this.Menu_Copy.Size = new System.Drawing.Size(118, 22);
            this.Menu_Copy.Text = "复制";
            this.Menu_Copy.Click += new System.EventHandler(this.Menu_Copy_Click);
            // 
            // Menu_Cut
            // 
            this.Menu_Cut.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Cut.Image")));
            this.Menu_Cut.ImageTransparentColor = System.Drawing.Color.White;
            this.Menu_Cut.Name = "Menu_Cut";
            this.Menu_Cut.Size = new System.Drawing.Size(152, 22);
            this.Menu_Cut.Text = "剪切";
            this.Menu_Cut.Click += new System.EventHandler(this.Menu_Cut_Click);
            // 
            // Menu_Paste
            // 
            this.Menu_Paste.Image = ((System.Drawing.Image)(resources.GetObject("Menu_Paste.Image")));
            this.Menu_Paste.ImageTransparentColor = System.Drawing.Color.White;
            this.Menu_Paste.Name = "Menu_Paste";
            this.Menu_Paste.Size = new System.Drawing.Size(152, 22);
            this.Menu_Paste.Text = "粘贴";
            this.Menu_Paste.Click += new System.EventHandler(this.Menu_Paste_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // CommandTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox);
            this.Name = "CommandTextBox";
            this.Size = new System.Drawing.Size(422, 259);
            this.Load += new System.EventHandler(this.CommandTextBox_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
