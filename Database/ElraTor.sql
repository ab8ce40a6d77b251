-- ElraTor's database for PostgreSQL: the tables, and each stored procedure that the services call as a
-- function of the same name, with the same parameter names less the @.
CREATE TABLE companies (id serial PRIMARY KEY, logo text, name text, status text);
CREATE TABLE users (id serial PRIMARY KEY, firstname text, lastname text, usertype text, status text,
  username text NOT NULL UNIQUE, password text);
CREATE TABLE articles (id serial PRIMARY KEY, company text, imageurl text, title text, link text,
  createdat date, articlecontent text);

CREATE FUNCTION SP_JA_GetAllCompanies() RETURNS SETOF companies LANGUAGE sql
  AS $$ SELECT * FROM companies ORDER BY id $$;
CREATE FUNCTION SP_JA_InsertNewCompany(iclogo text, icname text, icstatus text) RETURNS SETOF companies LANGUAGE sql
  AS $$ INSERT INTO companies (logo, name, status) VALUES (iclogo, icname, icstatus) RETURNING * $$;
CREATE FUNCTION SP_JA_UpdateCompany(ucid int, uclogo text, ucname text, ucstatus text) RETURNS SETOF companies LANGUAGE sql
  AS $$ UPDATE companies SET logo = uclogo, name = ucname, status = ucstatus WHERE id = ucid RETURNING * $$;

CREATE FUNCTION SP_JA_GetAllUsers() RETURNS SETOF users LANGUAGE sql
  AS $$ SELECT * FROM users ORDER BY id $$;
CREATE FUNCTION SP_JA_InsertNewUser(iufirstname text, iulastname text, iuusertype text, iustatus text,
  iuusername text, iupassword text) RETURNS SETOF users LANGUAGE sql
  AS $$ INSERT INTO users (firstname, lastname, usertype, status, username, password)
        VALUES (iufirstname, iulastname, iuusertype, iustatus, iuusername, iupassword) RETURNING * $$;
CREATE FUNCTION SP_JA_UpdateUser(uuid int, uufirstname text, uulastname text, uuusertype text, uustatus text,
  uuusername text, uupassword text) RETURNS SETOF users LANGUAGE sql
  AS $$ UPDATE users SET firstname = uufirstname, lastname = uulastname, usertype = uuusertype, status = uustatus,
        username = uuusername, password = uupassword WHERE id = uuid RETURNING * $$;
CREATE FUNCTION SP_JA_CheckLoginCredentials(lusername text, lpassword text) RETURNS SETOF users LANGUAGE sql
  AS $$ SELECT * FROM users WHERE username = lusername AND password = lpassword AND status = 'Active' $$;

CREATE FUNCTION SP_JA_GetAllArticles() RETURNS SETOF articles LANGUAGE sql
  AS $$ SELECT * FROM articles ORDER BY id $$;
CREATE FUNCTION SP_JA_InsertNewArticle(iacompany text, iaimageurl text, iatitle text, ialink text, iacreatedat text,
  iaarticlecontent text) RETURNS SETOF articles LANGUAGE sql
  AS $$ INSERT INTO articles (company, imageurl, title, link, createdat, articlecontent)
        VALUES (iacompany, iaimageurl, iatitle, ialink, iacreatedat::date, iaarticlecontent) RETURNING * $$;
CREATE FUNCTION SP_JA_UpdateArticle(uaid int, uacompany text, uaimageurl text, uatitle text, ualink text,
  uacreatedat text, uaarticlecontent text) RETURNS SETOF articles LANGUAGE sql
  AS $$ UPDATE articles SET company = uacompany, imageurl = uaimageurl, title = uatitle, link = ualink,
        createdat = uacreatedat::date, articlecontent = uaarticlecontent WHERE id = uaid RETURNING * $$;

INSERT INTO users (firstname, lastname, usertype, status, username, password)
  VALUES ('Site', 'Admin', 'Admin', 'Active', 'admin', 'admin');
