namespace CPS_NoneDisplay
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Windows.Forms;
    using CPS_NoneDisplay.Data;

    /// <summary>
    /// The main window: opens and saves a configuration file, and sends bytes to the radio.
    /// </summary>
    internal class FormMain : Form
    {
        /// <summary>
        /// One configuration lives as long as the window. Opening a file reads into it in place,
        /// and a failed read leaves it as it was.
        /// </summary>
        private DataApplication data = new DataApplication();
        private FileTools fileTools = new FileTools();
        private MySerialPort serialPort = new MySerialPort();
        private ComboBox comboPort = new ComboBox();
        private TextBox textData = new TextBox();

        public FormMain()
        {
            this.Text = "CPS_NoneDisplay";
            this.Width = 640;
            this.Height = 140;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem menuFile = new ToolStripMenuItem("文件(&F)");
            menuFile.DropDownItems.Add("打开(&O)…", null, this.menuOpen_Click);
            menuFile.DropDownItems.Add("保存(&S)…", null, this.menuSave_Click);
            menu.Items.Add(menuFile);

            FlowLayoutPanel row = new FlowLayoutPanel();
            row.Dock = DockStyle.Fill;
            row.Controls.Add(new Label() { Text = "串口", AutoSize = true });
            // DropDown lets a port be typed. The list is filled only once, here, so ports that
            // appear later must be entered by hand.
            this.comboPort.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboPort.Width = 160;
            this.comboPort.Items.AddRange(SerialPort.GetPortNames());
            row.Controls.Add(this.comboPort);
            row.Controls.Add(new Label() { Text = "数据", AutoSize = true });
            this.textData.Width = 240;
            row.Controls.Add(this.textData);
            // Under Mono only the system style draws the button's text.
            Button buttonSend = new Button() { Text = "发送", FlatStyle = FlatStyle.System };
            buttonSend.Click += this.buttonSend_Click;
            row.Controls.Add(buttonSend);

            this.Controls.Add(row);
            // Added after the filled row so the menu docks first and the row fills only the space
            // left below it.
            this.Controls.Add(menu);
            this.MainMenuStrip = menu;
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "XML文件|*.xml|所有文件|*.*";
            // Cancelling the dialog shows nothing. Only a failed read is reported.
            if (dialog.ShowDialog(this) == DialogResult.OK && !this.fileTools.read(dialog.FileName, this.data))
            {
                MessageBox.Show(this, "无法打开文件：" + dialog.FileName, this.Text);
            }
        }

        private void menuSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "XML文件|*.xml";
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            bool saved;
            // Create truncates an existing file. The stream is closed before any message is shown.
            using (FileStream stream = new FileStream(dialog.FileName, FileMode.Create))
            {
                saved = this.fileTools.save(stream, this.data);
            }
            if (!saved)
            {
                MessageBox.Show(this, "保存文件失败：" + dialog.FileName, this.Text);
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            List<byte> bytes = new List<byte>();
            // Split on spaces only. Runs of spaces give no empty tokens.
            foreach (string token in this.textData.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                byte dat;
                // Each token must be one unprefixed hex byte: "5A" or "ff" pass, while "0x5A" or
                // "100" stop the send before any byte goes out.
                if (!byte.TryParse(token, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out dat))
                {
                    MessageBox.Show(this, "不是十六进制字节：" + token, this.Text);
                    return;
                }
                bytes.Add(dat);
            }
            if (bytes.Count == 0)
            {
                MessageBox.Show(this, "请输入要发送的数据", this.Text);
                return;
            }
            // A bad port name or a write error is shown as its message, and the port is closed in
            // finally on every path.
            try
            {
                this.serialPort.PortName = this.comboPort.Text;
                this.serialPort.Open();
                foreach (byte dat in bytes)
                {
                    this.serialPort.WriteByte(dat);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, this.Text);
            }
            finally
            {
                this.serialPort.Close();
            }
        }
    }
}
